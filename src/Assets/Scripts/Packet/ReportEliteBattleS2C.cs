/*
 * Reads the reply to an elite battle report into an EliteBattleEnd and raises onRespond. A missing
 * "res" gives -1 with no data, and a nonzero code gives that code with null data. Otherwise
 * progress, gcoin, and the role's and tag's hp and anger are each parsed when their key is
 * present. A missing key is logged and does not stop the rest.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class ReportEliteBattleS2C : CSCommunication.Receiver
{
    static public event Action<int, EliteBattleEnd> onRespond;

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
        // Only 0 counts as success here; any other code, negative ones included, reaches
        // subscribers with null data.
        if (netResult != 0)
        {
            if (onRespond != null)
                onRespond(netResult, null);
            return;
        }

        // A field whose key is missing keeps whatever value the new EliteBattleEnd gives it.
        EliteBattleEnd result = new EliteBattleEnd();

        key = CSSharedData.PROGRESS;
        if (param.ContainsKey(key))
        {
            // int.Parse throws a FormatException on text such as "12.5". That ends the parse
            // before onRespond is raised, so subscribers hear nothing for that reply.
            result.progress = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.GCOIN;
        if (param.ContainsKey(key))
        {
            result.gcoin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.ROLE_HP;
        if (param.ContainsKey(key))
        {
            result.role_hp = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.ROLE_ANGER;
        if (param.ContainsKey(key))
        {
            result.role_anger = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.TAG_HP;
        if (param.ContainsKey(key))
        {
            result.tag_hp = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.TAG_ANGER;
        if (param.ContainsKey(key))
        {
            result.tag_anger = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // netResult is always 0 here, since every failure returned earlier.
        if (onRespond != null)
            onRespond(netResult, result);
    }
};
