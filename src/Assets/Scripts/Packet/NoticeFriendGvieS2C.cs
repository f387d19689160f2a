using System;
using System.Collections;
using UnityEngine;

// 好友送來體力 (server push)
public class NoticeFriendGvieS2C : CSCommunication.Receiver
{
    public static event Action<string> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.F_AUID;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            // Unlike the other receivers, a missing key reports nothing to subscribers; it only
            // logs a warning.
            return;
        }

        if (onRespond != null)
            onRespond(param[key].ToString());
    }
}
