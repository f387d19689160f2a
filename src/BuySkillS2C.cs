/*
 * Forwards the reply's res code to onRespond, or -1 when the key is missing. No other key is read,
 * and every code reaches the subscribers.
 */
using System;
using System.Collections;
using UnityEngine;

public class BuySkillS2C : CSCommunication.Receiver
{
    public static event Action<int> onRespond;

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
        int res = int.Parse(param[key].ToString());

        if (onRespond != null)
            onRespond(res);
    }
}
