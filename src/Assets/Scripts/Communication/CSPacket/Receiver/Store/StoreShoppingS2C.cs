/*
 * Parses the reply to buying from the store and raises onRespond with the result code and the list
 * of rewards granted, each built by StartGachaS2C.ParseReward; a missing result key gives -1 and
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSRespondData;

public class StoreShoppingS2C : CSCommunication.Receiver
{
    static public event Action<int, List<Reward>> onRespond;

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

        // The list is passed for any result code and stays empty when the reward key is absent.
        List<Reward> rewards = new List<Reward>();

        key = CSSharedData.REWARD;
        if (param.ContainsKey(key))
        {
            // The reward value is a list of tables, parsed in server order; foreach casts each
            // element to Hashtable and throws InvalidCastException on anything else.
            foreach (Hashtable table in param[key] as ArrayList)
            {
                rewards.Add(StartGachaS2C.ParseReward(table));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, rewards);
    }
}
