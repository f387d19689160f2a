/*
 * Turns the activity record reply into a list of ActivitRecordData and raises onRespond with it.
 * The rs array holds one table per activity. Each reported activity type is converted by
 * CSDatabase.OriginalTypeToType, and the converted type decides how progress is filled. With no rs
 * key the handler still fires, with an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;

public class getUserItemActivityRecordS2C : Receiver
{

    public static event Action<List<ActivitRecordData>> onRespond;

    public override void Parse(Hashtable param)
    {
        List<ActivitRecordData> ReceiveData = new List<ActivitRecordData>();
        string key = "rs";   // result
        if (param.ContainsKey(key))
        {
            foreach (Hashtable jsonActivity in (ArrayList)param[key])
            {
                ActivitRecordData info      = new ActivitRecordData();
                info.id                     = ParseString(jsonActivity,"activity_id");
                info.originalType           = ParseInt(jsonActivity, "activity_type");
                info.type                   = CSDatabase.OriginalTypeToType(info.originalType);
                // Types 500 and 1000 copy each entry of the flag array as an integer, type 600
                // stores item_count as a single value, and any other type leaves progress empty.
                if (info.type  == 500)
                {
                    foreach (object flag in (ArrayList)jsonActivity["flag"])
                    {
                        info.progress.Add(int.Parse(flag.ToString()));
                    }
                }
                else if (info.type == 600)
                {
                    int ItemCount = ParseInt(jsonActivity, "item_count");
                    info.progress.Add(ItemCount);
                }
                else if (info.type == 1000)
                {
                    foreach (object flag in (ArrayList)jsonActivity["flag"])
                    {
                        info.progress.Add(int.Parse(flag.ToString()));
                    }
                }
                ReceiveData.Add(info);
            }
        }


        // send respond to unityobject
        if (onRespond != null)
            onRespond(ReceiveData);
    }
}
