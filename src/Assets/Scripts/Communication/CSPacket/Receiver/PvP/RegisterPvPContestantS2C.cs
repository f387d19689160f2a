/*
 * Parses the reply to registering a PvP contestant and raises onRespond with the result code and
 * the rank the server returns.
 */
using System;
using System.Collections;
using UnityEngine;

public class RegisterPvPContestantS2C : CSCommunication.Receiver
{
    static public event Action<int, int> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            // Both failure paths pass a rank of 0, so listeners tell success from failure by the
            // code, never by the rank.
            if (onRespond != null)
                onRespond(-1, 0);
            return;
        }
        int netResult = int.Parse(param[key].ToString());
        if (netResult != 0)
        {
            if (onRespond != null)
                onRespond(netResult, 0);
            return;
        }

        // On success without a rank key the listener also gets 0, after a logged warning.
        int rank = 0;

        key = CSSharedData.RANK;
        if (param.ContainsKey(key))
        {
            rank = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, rank);
    }
};
