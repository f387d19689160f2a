/*
 * Sends the given ArrayList under CSSharedData.LIST as it is. If a pseudo table is given,
 * GiveFriendS2C parses it instead of anything being sent.
 */
using System.Collections;

public class GiveFriendC2S : CSCommunication.Sender
{
    public static void Send(ArrayList list, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.LIST, list);
            CSCommunication.SendPacket(typeof(GiveFriendC2S).Name, param, true);
        }
        else
        {
            new GiveFriendS2C().Parse(pseudo);
        }
    }
}
