/*
 * Sends an empty GetAskAddFriendC2S request; if a pseudo table is given, a new GetAskAddFriendS2C
 * parses it instead.
 */
using System.Collections;

public class GetAskAddFriendC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(GetAskAddFriendC2S).Name, param, true);
        }
        else
        {
            new GetAskAddFriendS2C().Parse(pseudo);
        }
    }
}
