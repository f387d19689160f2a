/*
 * Sends the target's auid under CSSharedData.AUID. If a pseudo table is given, a new AddFriendS2C
 * parses it in place of a reply.
 */
using System.Collections;

public class AddFriendC2S : CSCommunication.Sender
{
    public static void Send(string auid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.AUID, auid);
            CSCommunication.SendPacket(typeof(AddFriendC2S).Name, param, true);
        }
        else
        {
            new AddFriendS2C().Parse(pseudo);
        }
    }
}
