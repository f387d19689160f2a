// Result code of a packet reply ("res").
public static class CSNetworkReturnCode
{
    public const int SUCCESS = 0;
}
