/*
 * Reads the server's reply to buying action points into a BuyAP with coin, next coin, current
 * action points, their timer and the purchase count, then raises onRespond. Only a missing result
 * key ends early, with -1 and null. Any other code, success or not, still gets a filled BuyAP, so
 * handlers must check the code first.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class BuyAPS2C : CSCommunication.Receiver
{
    static public event Action<int, BuyAP> onRespond;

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

        // The fields are read whatever netResult is; an absent key logs a warning and keeps the
        // new object's value.
        BuyAP data = new BuyAP();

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

        key = CSSharedData.AP;
        if (param.ContainsKey(key))
        {
            data.ap = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // ms on the wire, seconds in the client
        key = CSSharedData.AP_TIME;
        if (param.ContainsKey(key))
        {
            // Integer division drops the remainder, so 60999 ms is stored as 60 s.
            data.ap_time = long.Parse(param[key].ToString()) / 1000;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.BUY_AP_TIMES;
        if (param.ContainsKey(key))
        {
            data.buy_ap_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, data);
    }
}
