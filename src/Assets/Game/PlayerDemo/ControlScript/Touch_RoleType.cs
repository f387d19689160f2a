// Body part touched: the parameter of a TouchRole interaction row.
public enum Touch_RoleType
{
    TOUCH_BREAST = 1,
    TOUCH_WAIST = 2,
    TOUCH_THIGH = 3,
}
