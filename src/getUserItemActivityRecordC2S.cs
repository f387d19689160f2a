/*
 * Requests the player's records for the listed activities, sending the given ArrayList as
 * activityIdList. A pseudo reply is parsed locally by getUserItemActivityRecordS2C instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getUserItemActivityRecordC2S : Sender
{
    public static void Send(ArrayList Data, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable msg = new Hashtable();
            msg.Add("activityIdList",Data);

            SendPacket(typeof(getUserItemActivityRecordC2S).Name, msg);
        }
        else
        {
            new getUserItemActivityRecordS2C().Parse(pseudo);
        }
    }
}
