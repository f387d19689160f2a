/*
 * Raises onRespond with the result code of the reply to changing a tutorial flag, or with -1 when
 * the result key is missing.
 */
using System;
using System.Collections;
using UnityEngine;

public class ChangeTeachingFlagS2C : CSCommunication.Receiver
{
    static public event Action<long> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            if (onRespond != null)
                onRespond(-1);
            return;
        }
        // The code is parsed as a long, not an int, so values beyond int range parse, matching the
        // long the event carries.
        long netResult = long.Parse(param[key].ToString());

        if (onRespond != null)
            onRespond(netResult);
    }
};
