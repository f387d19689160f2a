/*
 * Collects chapter status integers that may arrive over several packets in the static status list,
 * and delivers them once "size" reaches 0. Both "res" and "size" are required; if either is
 * missing, (-1, null) is raised. Chapter entries that don't parse as integers are skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// packet from server to client
// name : getGeneralChapterS2C
// time : 2018/10/18 下午 03:10:53 (GMT+8:00)
// see document for more detail, auto-generated.
public class getGeneralChapterS2C : CSCommunication.Receiver
{
    public static event Action<int, List<int>> onRespond;
    /// <summary>
    /// This static list is shared by every instance and across packets until it is delivered.
    /// </summary>
    static List<int> status = new List<int>();
    public override void Parse(Hashtable param)
    {
        string key;
        key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null) onRespond(-1, null);
            return;
        }

        int res;
        res = int.Parse(param[key].ToString());
        key = "size";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null) onRespond(-1, null);
            return;
        }

        int r;
        r = int.Parse(param[key].ToString());
        key = "chapters";

        if (param.ContainsKey(key))
        {
            foreach (System.Object o in (param[key] as ArrayList))
            {
                int _status = 0;
                if (int.TryParse(o.ToString(), out _status))
                {
                    status.Add(_status);
                }
            }
        }
        // The same list object is passed to listeners and then cleared, so a listener that needs
        // the values later must copy them during the callback.
        if(r==0 && onRespond != null)
        {
            onRespond(res,status);
            status.Clear();

        }

    }
}
