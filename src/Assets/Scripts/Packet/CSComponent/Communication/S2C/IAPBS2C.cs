/*
 * Turns a purchase reply into an IAP record and passes it, with the result code, to onRespond
 * subscribers. A missing result code gives (-1, null). Only coin and purchase id log a warning
 * when absent; VIP times, point time and pay order are filled only if the server sent them.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class IAPBS2C : CSCommunication.Receiver
{
    static public event Action<int, IAP> onRespond;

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
        // The fields are read whatever the code is, so a failed result still carries whatever
        // values the server included.
        int netResult = int.Parse(param[key].ToString());

        IAP data = new IAP();
        // MaxValue: not sent, CSDataCenter.OnIAPBRespond keeps the VIP months and the point time
        data.vip_times = int.MaxValue;
        data.tp_time = long.MaxValue;

        key = CSSharedData.COIN;
        if (param.ContainsKey(key))
        {
            data.coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.VIP_TIMES;
        if (param.ContainsKey(key))
        {
            data.vip_times = int.Parse(param[key].ToString());
        }

        key = CSSharedData.TP_TIME;
        if (param.ContainsKey(key))
        {
            // Converts milliseconds to seconds by integer division, so 5999 becomes 5; a value
            // that was sent replaces the long.MaxValue marker.
            data.tp_time = long.Parse(param[key].ToString()) / 1000;
        }

        key = CSSharedData.PAY_ORDER;
        if (param.ContainsKey(key))
        {
            data.pay_order = param[key].ToString();
        }

        key = CSSharedData.PURCHASE_ID;
        if (param.ContainsKey(key))
        {
            data.purchaseID = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, data);
    }
}
