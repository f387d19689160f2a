// Result codes of a packet reply ("res").
public class CS_Protocol_Base
{
    public enum ProtocolResponeStatusCode
    {
        Success = 0,
    }
}
