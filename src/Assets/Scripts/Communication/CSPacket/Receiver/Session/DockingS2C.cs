/*
 * Parses the docking reply and raises onRespond with the result code and the session key string; a
 * missing result key gives -1, and any nonzero code gives that code, both with a null key.
 */
using System;
using System.Collections;
using UnityEngine;

public class DockingS2C : CSCommunication.Receiver
{
    static public event Action<int, string> onRespond;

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
        if (netResult != 0)
        {
            if (onRespond != null)
                onRespond(netResult, null);
            return;
        }

        // On success without the key the listener gets string.Empty rather than null, so null
        // alone marks the failure paths.
        string sessionKey = string.Empty;
        key = CSSharedData.SESSION_KEY;
        if (param.ContainsKey(key))
        {
            sessionKey = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, sessionKey);
    }
}
