/*
 * Sends the answer to a friend request (type and auid) as packet ResponsesAddFriendC2S. A pseudo
 * table is parsed locally by ResponsesAddFriendS2C instead of sending anything.
 */
using System.Collections;

public class ResponsesAddFriendC2S : CSCommunication.Sender
{
    public static void Send(int type, string auid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSSharedData.TYPE, type);
            param.Add(CSSharedData.AUID, auid);
            CSCommunication.SendPacket(typeof(ResponsesAddFriendC2S).Name, param, true);
        }
        else
        {
            new ResponsesAddFriendS2C().Parse(pseudo);
        }
    }
}
