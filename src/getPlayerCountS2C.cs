/*
 * Reads the player count reply, whose only field is total, and raises onRespond with a result code
 * and that count.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;
public class getPlayerCountS2C : Receiver
{

    public static event Action<int, long> onRespond;
    public override void Parse(Hashtable param)
    {
        // This reply carries no rs field. A missing total reports -1 for both result and count;
        // otherwise the result is always 0.
        string key = "total";   // total
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            // send respond to unityobject
            if (onRespond != null)
                onRespond(-1, -1);
            return;
        }

        int result = 0;
        long total = 0 ;

        if (param.ContainsKey(key))
            total = long.Parse(param[key].ToString());
        
        // send respond to unityobject
        if (onRespond != null)
            onRespond(result, total);
    }
}
