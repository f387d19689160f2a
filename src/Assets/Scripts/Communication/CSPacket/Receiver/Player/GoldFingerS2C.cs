/*
 * Reads the server's reply to a gold-finger use into a GoldFinger with coin, next coin, amount
 * given, gold coins actually given, the multiplier and the use count, then raises onRespond. Only
 * a missing result key ends early, with -1 and null. Any other code gets a filled GoldFinger, so
 * handlers must check the code.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class GoldFingerS2C : CSCommunication.Receiver
{
    static public event Action<int, GoldFinger> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int netResult = int.Parse(param[key].ToString());

        // Each key is read on its own; an absent one logs a warning and leaves that field as the
        // new object has it.
        GoldFinger data = new GoldFinger();

        key = CSSharedData.COIN;
        if (param.ContainsKey(key))
        {
            data.coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.NEXT_COIN;
        if (param.ContainsKey(key))
        {
            data.next_coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.GIVE;
        if (param.ContainsKey(key))
        {
            data.give = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.ACTUAL_GIVE_GCOIN;
        if (param.ContainsKey(key))
        {
            data.actual_give_gcoin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // sent in hundredths (300 is x3)
        key = CSSharedData.MAGNIFICATION;
        if (param.ContainsKey(key))
        {
            // Parsed as a float so that a value such as 250 yields 2.5 rather than being cut to 2.
            data.magnification = float.Parse(param[key].ToString()) / 100f;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.GOLD_FINGER_TIMES;
        if (param.ContainsKey(key))
        {
            data.gold_finger_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // The event is raised once per reply, with netResult exactly as received.
        if (onRespond != null)
            onRespond(netResult, data);
    }
}
