/*
 * Requests one slice of an activity's rank list, sending the activity id and type with the start
 * and end positions. A pseudo reply is parsed locally by getRankListS2C instead of being sent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getRankListC2S : Sender
{
    public static void Send(string activity_id, int activity_type, int _start, int _end, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable msg = new Hashtable();
            msg.Add("activityId", activity_id);
            msg.Add("activityType", activity_type);
            msg.Add("start", _start);
            msg.Add("end", _end);
            SendPacket(typeof(getRankListC2S).Name, msg);
        }
        else
        {
            new getRankListS2C().Parse(pseudo);
        }
    }
}
