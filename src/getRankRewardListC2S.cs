/*
 * Requests the rank reward tiers for one activity, sending its id and type. A pseudo reply is
 * parsed locally by getRankRewardListS2C in place of the network send.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getRankRewardListC2S : Sender
{
    public static void Send(string activity_id, int activity_type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable msg = new Hashtable();
            msg.Add("activityId", activity_id);
            msg.Add("activityType", activity_type);
            SendPacket(typeof(getRankRewardListC2S).Name, msg);
        }
        else
        {
            new getRankRewardListS2C().Parse(pseudo);
        }
    }
}
