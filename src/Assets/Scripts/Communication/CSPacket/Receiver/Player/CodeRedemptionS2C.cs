/*
 * Reads the server's reply to redeeming a code into a CodeRedemptionData: level, experience,
 * action points and their timer, the experience and action points given, four coin amounts and a
 * list of rewards. Only a missing result key ends early, with -1 and null; every other code still
 * fills and sends the data. The plain numbers go through ParseValue, and each reward is parsed by
 * StartGachaS2C.ParseReward.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class CodeRedemptionS2C : CSCommunication.Receiver
{
    static public event Action<int, CodeRedemptionData> onRespond;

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

        CodeRedemptionData data = new CodeRedemptionData();

        // the player's level, exp and AP after the gift
        data.lv = ParseValue(param, CSSharedData.LV);
        data.exp = ParseValue(param, CSSharedData.EXP);
        data.ap = ParseValue(param, CSSharedData.AP);
        data.give_exp = ParseValue(param, CSSharedData.GIVE_EXP);
        data.give_ap = ParseValue(param, CSSharedData.GIVE_AP);

        // ms on the wire, seconds in the client
        key = CSSharedData.AP_TIME;
        if (param.ContainsKey(key))
        {
            data.ap_time = long.Parse(param[key].ToString()) / 1000;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // the coins given: [gcoin, vcoin, pcoin, ecoin]
        key = CSSharedData.VCOIN;
        if (param.ContainsKey(key))
        {
            // All four coins come from one list under the VCOIN key, so that list must hold at
            // least four items.
            ArrayList coins = param[key] as ArrayList;
            data.gcoin = int.Parse(coins[0].ToString());
            data.vcoin = int.Parse(coins[1].ToString());
            data.pcoin = int.Parse(coins[2].ToString());
            data.ecoin = int.Parse(coins[3].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.REWARD;
        if (param.ContainsKey(key))
        {
            // Each reward entry must be a Hashtable; entries are parsed and appended in order.
            foreach (Hashtable table in param[key] as ArrayList)
            {
                data.reward.Add(StartGachaS2C.ParseReward(table));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, data);
    }

    /// <summary>
    /// Adds only the missing-key warning; the value, whether the key is present or not, is whatever
    /// ParseInt returns for that key.
    /// </summary>
    int ParseValue(Hashtable param, string key)
    {
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        return ParseInt(param, key);
    }
}
