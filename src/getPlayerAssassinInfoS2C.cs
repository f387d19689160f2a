/*
 * Reads the assassin info reply and raises onRespond with the result code, the chapter id and the
 * progress rate.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getPlayerAssassinInfoS2C : Receiver
{

    public static event Action<int, string, int> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "rs";   // result
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            // send respond to unityobject
            if (onRespond != null)
                onRespond(-1, null, 0);
            return;
        }

        int result = int.Parse(param[key].ToString());

        // Error
        if (result != 0 && result != 1)
        {
            Debug.LogWarning("packet key: " + key + " is error!");

            // send respond to unityobject
            if (onRespond != null)
                onRespond(result, null, 0);

            return;
        }

        // A missing chapterId or progressRate key falls back to an empty string or 0.
        key = "chapterId";
        string chapterId = string.Empty;
        if (param.ContainsKey(key))
            chapterId = param[key].ToString();
        key = "progressRate";
        int progressRate = 0;
        if (param.ContainsKey(key))
            progressRate = int.Parse(param[key].ToString());

        // send respond to unityobject
        if (onRespond != null)
            onRespond(result, chapterId, progressRate);
    }
}
