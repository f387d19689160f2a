/*
 * Turns the server's reply to a buy-blood request into an ExchangeBloodData and passes it, with
 * the result code, to every handler of the static onRespond event. A missing result key is
 * reported as -1 and any non-zero code is passed on with null data, so handlers must check the
 * code before reading the data.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class BuyBloodS2C : CSCommunication.Receiver
{
    static public event Action<int, ExchangeBloodData> onRespond;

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
        // int.Parse throws on a value that is not a number, so a malformed result code ends Parse
        // without raising the event.
        int netResult = int.Parse(param[key].ToString());
        if (netResult != 0)
        {
            if (onRespond != null)
                onRespond(netResult, null);
            return;
        }

        // On success each field is read on its own; an absent key only logs a warning and leaves
        // that field as the new object has it, and the event still fires.
        ExchangeBloodData result = new ExchangeBloodData();

        key = CSSharedData.TIMES;
        if (param.ContainsKey(key))
        {
            result.times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.NEED_COIN;
        if (param.ContainsKey(key))
        {
            result.need_coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.NEXT_COIN;
        if (param.ContainsKey(key))
        {
            result.next_coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, result);
    }
};
