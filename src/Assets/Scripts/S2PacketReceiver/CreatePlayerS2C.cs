/*
 * Parses the reply to a create-player request and reports the integer in its "res" field, or -1
 * when that field is absent, to every onRespond subscriber.
 */
using UnityEngine;
using System.Collections;
using static CSCommunication;
using System;

public class CreatePlayerS2C : Receiver
{

    public static event Action<int> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";

        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null) onRespond(-1);
            return;
        }

        // The value is turned into a string before int.Parse, so a number or a numeric string both
        // parse; anything else throws.
        int res = int.Parse("" + param[key]);
        if (onRespond != null) onRespond(res);
    }

}
