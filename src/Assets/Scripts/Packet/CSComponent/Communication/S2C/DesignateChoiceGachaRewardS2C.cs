/*
 * Reads the reply to designating a choice-gacha reward: a result code plus one Reward built by
 * StartGachaS2C.ParseReward. A missing result code gives (-1, null).
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class DesignateChoiceGachaRewardS2C : CSCommunication.Receiver
{
    static public event Action<int, Reward> onRespond;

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

        // Starts as an empty Reward, so subscribers get a non-null object whenever RES is present,
        // even if REWARD is missing. The reward is read whatever the result code is.
        Reward reward = new Reward();

        key = CSSharedData.REWARD;
        if (param.ContainsKey(key))
        {
            reward = StartGachaS2C.ParseReward(param[key] as Hashtable);
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, reward);
    }
}
