/*
 * Parses the reply listing the chapters open today, splitting each four-digit id into a type and a
 * sub type, and raises onRespond with the result code and the list; a missing result key gives -1,
 * and a nonzero code gives that code, both with a null list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetTodayOpenChapterS2C : CSCommunication.Receiver
{
    static public event Action<int, List<CSDatabase.WeekInfo>> onRespond;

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

        // On success without the list key listeners receive an empty list, not null.
        List<CSDatabase.WeekInfo> openList = new List<CSDatabase.WeekInfo>();

        key = CSSharedData.LIST;
        if (param.ContainsKey(key))
        {
            // "1501": chapter type 15, sub type 01 (as week_open_chapter_info)
            foreach (var item in param[key] as ArrayList)
            {
                string id = item.ToString();
                CSDatabase.WeekInfo info = new CSDatabase.WeekInfo();
                // Both Substring calls need at least four characters, and a shorter id throws
                // ArgumentOutOfRangeException; characters past the fourth are ignored.
                info.m_Type = int.Parse(id.Substring(0, 2));
                info.m_SubType = int.Parse(id.Substring(2, 2));
                openList.Add(info);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, openList);
    }
};
