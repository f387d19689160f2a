// Side of an action or hit; the Hit/Dizzy animator indexes follow these values (1 right, 2 center, 3 left, 4 stomach).
public enum DIRECTION_TYPE
{
    RIGHT = 1,
    CENTER = 2,
    LEFT = 3,
    STOMACH = 4,
}
