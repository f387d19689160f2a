// Avatar parts; CSPartAvatarChar makes one renderer for each of the first ten values.
public enum PART
{
    BODY = 0,
    FACE,
    HAIR,
    HEADGEAR,
    BIKINI,
    PANTS,
    GLOVE,
    WAIST,
    SHOES,
    DECORATION,
    MAX,

    // The hair model the chapter steps replace (hidden under a headgear).
    CLOTH = HAIR,
}
