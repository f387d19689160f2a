// What the top bar (CSInterfaceBasicInfo.OnBasicDisplay) shows.
public enum BASICINFO
{
    NULL,
    ALL_HALLROAL,
    ALL_RETURN,
    ALL_NULL,
    RETURN,
}
