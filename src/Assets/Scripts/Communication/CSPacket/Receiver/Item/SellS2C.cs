/*
 * Reads the server's reply to selling and raises onRespond with the result code and the coins
 * received. A missing result key gives -1 and 0, any code other than SUCCESS gives that code and
 * 0, and a success reply without the coin key also gives 0.
 */
using System;
using System.Collections;
using UnityEngine;

public class SellS2C : CSCommunication.Receiver
{
    public static event Action<int, int> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, 0);
            return;
        }
        int res = int.Parse(param[key].ToString());
        if (res != (int)CSCommunication.Result.SUCCESS)
        {
            if (onRespond != null)
                onRespond(res, 0);
            return;
        }

        // 賣出得到的金幣
        int coin = 0;
        key = CSSharedData.COIN;
        if (param.ContainsKey(key))
            coin = int.Parse(param[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(res, coin);
    }
}
