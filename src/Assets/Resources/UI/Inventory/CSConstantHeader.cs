// Result codes of the equip packets ("res"; the errors show Localization "<Packet>_<code>").
public static class CSConstantHeader
{
    public const int SUCCESS = 0;
    public const int ERR_NOT_EXIST = 1002;
    public const int ERR_NO_AVAILABLE_POINT = 1003;
    public const int ERR_REACH_LEVEL_LIMIT = 1005;
    public const int ERR_ROLE_IN_QUARRY = 1015;
}
