/*
 * Parses the reply to resetting the PvP cooldown and raises onRespond with the result code and a
 * PvpResetCDTime holding coin, next_coin, refresh_pvp_times and pvp_flag. The result key decides
 * the path: missing gives -1 and null, nonzero gives that code and null, and 0 gives the filled
 * object. Absent field keys are logged and keep the default.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class RefreshPvPCoolDownS2C : CSCommunication.Receiver
{
    static public event Action<int, PvpResetCDTime> onRespond;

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

        // Only a zero code reaches this point, so a non-null object always comes with code 0.
        PvpResetCDTime result = new PvpResetCDTime();

        key = CSSharedData.COIN;
        if (param.ContainsKey(key))
        {
            result.coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.NEXT_COIN;
        if (param.ContainsKey(key))
        {
            result.next_coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.REFRESH_PVP_TIMES;
        if (param.ContainsKey(key))
        {
            result.refresh_pvp_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.PVP_FLAG;
        if (param.ContainsKey(key))
        {
            // pvp_flag is divided by 1000 with integer division, the same scaling
            // StartPvPBattleS2C applies to this key, so 65432 becomes 65.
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
