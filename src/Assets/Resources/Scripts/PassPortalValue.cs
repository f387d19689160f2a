// Tutorial stage a tutorial starts from when its unlocking mission is already done.
public enum PassPortalValue
{
    UPGRADE_SERIOUS = 1,
}
