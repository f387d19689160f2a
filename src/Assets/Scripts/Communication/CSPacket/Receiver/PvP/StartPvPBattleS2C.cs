/*
 * Parses the reply to starting a PvP battle and raises onRespond with the result code and a
 * PvpBattleStart carrying pvp_times and pvp_flag; a missing result key gives -1 and null, and a
 * nonzero code gives that code and null.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class StartPvPBattleS2C : CSCommunication.Receiver
{
    static public event Action<int, PvpBattleStart> onRespond;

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

        PvpBattleStart result = new PvpBattleStart();

        key = CSSharedData.PVP_TIMES;
        if (param.ContainsKey(key))
        {
            // A missing key is logged and leaves the field at its default, and the event still
            // fires.
            result.pvp_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.PVP_FLAG;
        if (param.ContainsKey(key))
        {
            // Integer division by 1000 truncates, so 65432 is stored as 65.
            result.pvp_flag = long.Parse(param[key].ToString()) / 1000;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, result);
    }
};
