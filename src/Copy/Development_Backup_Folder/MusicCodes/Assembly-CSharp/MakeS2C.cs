using UnityEngine;
using System;
using System.Collections;

// The screens read the reply's keys themselves (id of the made equipment, quality).
public class MakeS2C : CSCommunication.Receiver
{
    public static event Action<int, Hashtable> onRespond;

    public override void Parse(Hashtable param)
    {
        if (!param.ContainsKey("res"))
        {
            Debug.LogWarning("packet key: res is not exist!");

            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int netResult = int.Parse(param["res"].ToString());

        if (onRespond != null)
            onRespond(netResult, param);
    }
}
