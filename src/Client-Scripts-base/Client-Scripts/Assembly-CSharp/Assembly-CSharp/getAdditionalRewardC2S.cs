/*
 * Sends an empty request packet named after this class after logging a marker. With a pseudo
 * table, nothing is sent and getAdditionalReward parses that table as the server's reply.
 */
using System.Collections;

// packet form client to server
// name : getAdditionalReward
// time : 2018/10/19 下午 03:46:40 (GMT+8:00)

public class getAdditionalRewardC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            UnityEngine.Debug.Log("////////////////////////REWARD");
            Hashtable send = new Hashtable();
            CSCommunication.SendPacket(typeof(getAdditionalRewardC2S).Name, send, true);
        }
        else
        {
            (new getAdditionalReward()).Parse(pseudo);
        }
    }
}
