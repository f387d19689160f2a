using System;
using System.Collections;
using UnityEngine;

// packet from server to client
// name : clearBuffS2C
// time : 2018/10/2 下午 05:30:59 (GMT+8:00)
// see document for more detail, auto-generated.
public class clearBuffS2C : CSCommunication.Receiver
{
    public static event Action<int> onRespond;

    /// <summary>
    /// Reports -1 when "res" is missing, otherwise its integer value. int.Parse throws on a
    /// non-integer value.
    /// </summary>
    public override void Parse(Hashtable param)
    {
        string key;
        key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null) onRespond(-1);
            return;
        }

        int res;
        res = int.Parse(param[key].ToString());

        if (onRespond != null) onRespond(res);
    }
}
