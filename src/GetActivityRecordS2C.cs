/*
 * Reads the reply to an activity-record request into a result code and a list of records, then
 * raises onRespond once with both. A missing result key gives (-1, null) and stops there. A
 * missing list or progress key only logs a warning, so subscribers can get a success code with an
 * empty list or a record with no progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSRespondData;

public class GetActivityRecordS2C : CSCommunication.Receiver
{
    static public event Action<int, List<ActivitRecordData>> onRespond;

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

        List<ActivitRecordData> records = new List<ActivitRecordData>();

        // one record per activity: its id, type and progress (CSDataCenter.SetActivityDataState)
        key = CSSharedData.LIST;
        // The key variable is reused, so the warning in the else branch still names LIST, while
        // inside the loop it is switched to PROGRESS.
        if (param.ContainsKey(key))
        {
            // Each entry is cast to Hashtable by the foreach, so the list may hold only tables.
            foreach (Hashtable table in param[key] as ArrayList)
            {
                ActivitRecordData record = new ActivitRecordData();
                record.id = ParseString(table, CSSharedData.ID);
                record.originalType = ParseInt(table, CSSharedData.TYPE);
                // Both the raw server type and the type CSDatabase derives from it are kept on the
                // record.
                record.type = CSDatabase.OriginalTypeToType(record.originalType);

                key = CSSharedData.PROGRESS;
                if (table.ContainsKey(key))
                {
                    foreach (object value in table[key] as ArrayList)
                    {
                        // Progress values keep the server's order, each parsed with int.Parse; for
                        // example [3, 10] adds 3 and then 10.
                        record.progress.Add(int.Parse(value.ToString()));
                    }
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                records.Add(record);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, records);
    }
}
