using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

// Server push: an item counted by an activity was gained (CSCommunication dispatches it by this name).
public class addItemActivityRecord : CSCommunication.Receiver
{
    static public event Action<UpdateActivitRecordData> onRespond;

    public override void Parse(Hashtable param)
    {
        UpdateActivitRecordData data = new UpdateActivitRecordData();
        data.id = ParseLong(param, CSSharedData.ID);
        data.activity_id = ParseString(param, CSSharedData.ACTIVITY_ID);
        data.activity_type = ParseInt(param, CSSharedData.ACTIVITY_TYPE);
        data.item_id = ParseString(param, CSSharedData.ITEM_ID);
        data.item_count = ParseInt(param, CSSharedData.ITEM_COUNT);

        if (onRespond != null)
            onRespond(data);
    }
}
