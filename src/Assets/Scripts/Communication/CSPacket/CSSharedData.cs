// Packet keys shared by the senders and receivers.
public static class CSSharedData
{
    public const string RES = "res";
    public const string LIST = "list";
    public const string ID = "id";
    public const string AMOUNT = "amount";
    public const string EXPIRATION = "expiration";
    public const string STORE_ID = "store_id";
    public const string COMMODITY_LIST = "commodity_list";
    public const string REFRESH_TIMES = "refresh_times";
    public const string START = "start";
    public const string END = "end";
    public const string AUID = "auid";
    public const string NAME = "name";
    public const string RID = "rid";
    public const string LV = "lv";
    public const string CTIME = "ctime";
    public const string OPPONENT_AUID = "opponent_auid";
    public const string OPPONENT_NAME = "opponent_name";
    public const string OPPONENT_RID = "opponent_rid";
    public const string OPPONENT_LV = "opponent_lv";
    public const string VARIATION = "variation";
}
