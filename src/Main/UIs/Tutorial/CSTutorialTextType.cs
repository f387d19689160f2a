// How a tutorial text shows its picture (CSTutorialText).
public enum CSTutorialTextType
{
    Icon,
    Texture,
    RoleLeft,
    RoleRight,
}
