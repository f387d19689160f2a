/*
 * Sends the given ArrayList under CSSharedData.LIST as it is. If a pseudo table is given, a new
 * ReceiveFriendS2C parses it instead of the network.
 */
using System.Collections;

public class ReceiveFriendC2S : CSCommunication.Sender
{
    public static void Send(ArrayList list, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.LIST, list);
            CSCommunication.SendPacket(typeof(ReceiveFriendC2S).Name, param, true);
        }
        else
        {
            new ReceiveFriendS2C().Parse(pseudo);
        }
    }
}
