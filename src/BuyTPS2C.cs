using System;
using System.Collections;
using UnityEngine;

public class BuyTPS2C : CSCommunication.Receiver
{
    // the handler reads coin, next_coin, tp, tp_time and buy_tp_times from the reply itself
    public static event Action<int, Hashtable> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, param);
            return;
        }
        int res = int.Parse(param[key].ToString());

        if (onRespond != null)
            onRespond(res, param);
    }
}
