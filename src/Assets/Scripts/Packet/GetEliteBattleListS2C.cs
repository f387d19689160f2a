/*
 * Parses the elite battle list reply into an ArrayList of strings and passes it, with the result
 * code, to onRespond.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetEliteBattleListS2C : CSCommunication.Receiver
{
    public static event Action<int, ArrayList> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }

        int res = int.Parse(param[key].ToString());
        // Any non-zero result ends parsing here with a null list; "list" is read only when res is
        // 0.
        if (res != 0)
        {
            if (onRespond != null)
                onRespond(res, null);
            return;
        }
        ArrayList list = new ArrayList();

        key = "list";
        // A missing "list" still reports res 0, with an empty list rather than null.
        if (param.ContainsKey(key))
        {
            foreach (string value in param[key] as ArrayList)
            {
                list.Add(value);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(res, list);
    }
}
