/*
 * Reads the result code of a use-item reply and raises onRespond with that code and the whole
 * packet table, or with -1 and a null table when the result key is missing.
 */
using System;
using System.Collections;
using UnityEngine;

// The screens read the reply's keys themselves (id, amount, coin, ap, reward, change_reward, ...).
public class UseItemS2C : CSCommunication.Receiver
{
    static public event Action<int, Hashtable> onRespond;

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
        // The table is passed on every result code, nonzero included, so listeners check the code
        // before reading any key.
        int netResult = int.Parse(param[key].ToString());

        if (onRespond != null)
            onRespond(netResult, param);
    }
}
