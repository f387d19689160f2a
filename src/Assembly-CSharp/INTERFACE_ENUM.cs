// Tutorial stage the lobby tutorial starts from: the hall, or its mission step when the mission is done.
public enum INTERFACE_ENUM
{
    HALLROAL = 0,
    HALLROAL_TASK = 1,
}
