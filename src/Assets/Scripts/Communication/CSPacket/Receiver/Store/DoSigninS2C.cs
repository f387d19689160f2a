/*
 * Parses the sign-in reply into a SignInData by running the reward table through
 * StartGachaS2C.ParseReward and taking its id, amount, original_id and original_amount, then
 * raises onRespond with the result code and that object.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class DoSigninS2C : CSCommunication.Receiver
{
    static public event Action<int, SignInData> onRespond;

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

        // The object is built and passed for any result code, so after a failure listeners get
        // defaults, not null.
        SignInData data = new SignInData();

        // the day's reward: { id, amount } and, when it was turned into another item, original_id / original_amount
        key = CSSharedData.REWARD;
        if (param.ContainsKey(key))
        {
            Reward reward = StartGachaS2C.ParseReward(param[key] as Hashtable);
            data.id = reward.id;
            data.amount = reward.amount;
            data.original_id = reward.original_id;
            data.original_amount = reward.original_amount;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, data);
    }
}
