/*
 * Parses a single ranking entry. A missing "data" key raises (-1, null), an empty list raises (0,
 * null), and otherwise the listener gets (0, filled CSAssassin_RankData).
 */
using System;
using System.Collections;
using UnityEngine;

// packet from server to client
// name : getAssassinRankDataByAuidS2C
// time : 2018/10/17 下午 05:15:35 (GMT+8:00)
// see document for more detail, auto-generated.
public class getAssassinRankDataByAuidS2C : CSCommunication.Receiver
{
    public static event Action<int, CSAssassin_RankData> onRespond;

    public override void Parse(Hashtable param)
    {
        string key;
        key = "data";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null) onRespond(-1, null);
            return;
        }

        int res = 0;

        CSAssassin_RankData data = new CSAssassin_RankData();


        if (param.ContainsKey(key))
        {
            ArrayList rs = param[key] as ArrayList;
            if (rs.Count == 0)
            {
                if (onRespond != null) onRespond(res, null);
                return;
            }


            // The list is read by position: [3, "152.5", uid, name] gives rank 3, value 152.5,
            // then the UID and role name as strings.
            data.m_RoleRank = Int32.Parse(rs[0].ToString());
            data.m_RankValue = float.Parse(rs[1].ToString());
            data.m_UserUID = rs[2].ToString();
            data.m_RoleName = rs[3].ToString();
        }
        if (onRespond != null) onRespond(res, data);
    }
}
