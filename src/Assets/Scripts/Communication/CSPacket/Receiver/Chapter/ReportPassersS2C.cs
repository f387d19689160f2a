/*
 * Reads a server reply into a ReportPassers holding action points and a passers count, and hands
 * it to the static onRespond event with the result code. A missing result key is sent as -1 and
 * any non-zero code is sent with null data.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class ReportPassersS2C : CSCommunication.Receiver
{
    static public event Action<int, ReportPassers> onRespond;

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

        // Both fields are optional on success: an absent key logs a warning and leaves the field
        // as the new object has it.
        ReportPassers result = new ReportPassers();

        key = CSSharedData.AP;
        if (param.ContainsKey(key))
        {
            result.ap = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.PASSERS_TIMES;
        if (param.ContainsKey(key))
        {
            result.passers_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, result);
    }
};
