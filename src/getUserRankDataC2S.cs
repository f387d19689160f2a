/*
 * Requests the current user's rank data for one activity, sending its id and type. A pseudo reply
 * is parsed locally by getUserRankDataS2C without a network send.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getUserRankDataC2S : Sender
{
    public static void Send(string activity_id, int activity_type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable msg = new Hashtable();
            msg.Add("activityId", activity_id);
            msg.Add("activityType", activity_type);
            SendPacket(typeof(getUserRankDataC2S).Name, msg);
        }
        else
        {
            new getUserRankDataS2C().Parse(pseudo);
        }
    }
}
