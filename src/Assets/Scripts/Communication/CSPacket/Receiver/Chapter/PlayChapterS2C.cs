/*
 * Reads the server's reply to playing a chapter and raises the static onRespond event with the
 * result code and whether the chapter was passed; every failure, including a missing result key
 * reported as -1, delivers false.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayChapterS2C : CSCommunication.Receiver
{
    static public event Action<int, bool> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            if (onRespond != null)
                onRespond(-1, false);
            return;
        }
        int netResult = int.Parse(param[key].ToString());
        if (netResult != 0)
        {
            if (onRespond != null)
                onRespond(netResult, false);
            return;
        }

        bool isPass = false;

        key = CSSharedData.IS_PASS;
        if (param.ContainsKey(key))
        {
            // The text must be true or false in any letter case; bool.Parse throws on anything
            // else, such as 1.
            isPass = bool.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, isPass);
    }
};
