/*
 * Sends the activity id, activity type and index under "activity_id", "activity_type" and "index"
 * in a packet named after this class. A pseudo table bypasses the network and is parsed by
 * getItemActivityRewardS2C as the reply.
 */
using System.Collections;

// packet form client to server
// name : getItemActivityRewardC2S
// time : 2018/10/22 下午 04:56:14 (GMT+8:00)

public class getItemActivityRewardC2S : CSCommunication.Sender
{
    public static void Send(string activity_id, int activity_type, int index, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable send = new Hashtable();
            send.Add("activity_id", activity_id);
            send.Add("activity_type", activity_type);
            send.Add("index", index);
            CSCommunication.SendPacket(typeof(getItemActivityRewardC2S).Name, send, true);
        }
        else
        {
            (new getItemActivityRewardS2C()).Parse(pseudo);
        }
    }
}
