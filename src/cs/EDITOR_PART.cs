// Parts and actions the avatar editor chooses; CSEditorAvatar makes one renderer for each of the first fourteen values.
public enum EDITOR_PART
{
    BODY = 0,
    FACE,
    HAIR,
    HEADGEAR,
    BIKINI,
    HANDS,
    LEGS,
    GLOVE,
    WAIST,
    SHOES,
    DECORATION,
    SKIN,
    BREAST,
    EMOTICONS,

    // Animations only, no renderer.
    ACTION_FACE,
    ACTION_BODY,
}
