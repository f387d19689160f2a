/*
 * Requests the player count for one activity, sending its id and type under activityId and
 * activityType. A pseudo reply is parsed locally by getPlayerCountS2C with no network send.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getPlayerCountC2S : Sender
{
    public static void Send(string activity_id, int activity_type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable msg = new Hashtable();
            msg.Add("activityId", activity_id);
            msg.Add("activityType", activity_type);
            SendPacket(typeof(getPlayerCountC2S).Name, msg);
        }
        else
        {
            new getPlayerCountS2C().Parse(pseudo);
        }
    }
}
