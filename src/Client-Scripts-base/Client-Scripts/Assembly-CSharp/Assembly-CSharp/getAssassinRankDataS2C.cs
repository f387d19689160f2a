/*
 * Collects ranking rows that may arrive over several packets and reports them once "size" reaches
 * 0. A missing "rs" key raises (-1, null) at once, and rows already gathered stay in the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// packet from server to client
// name : getAssassinRankDataS2C
// time : 2018/10/17 下午 05:13:17 (GMT+8:00)
// see document for more detail, auto-generated.
public class getAssassinRankDataS2C : CSCommunication.Receiver
{
    public static event Action<int, List<CSAssassin_RankData>> onRespond;
    /// <summary>
    /// This static list lives across Parse calls and instances. It is replaced rather than cleared
    /// after delivery, so a listener may keep the list it received.
    /// </summary>
    public static List<CSAssassin_RankData> s_RoleList = new List<CSAssassin_RankData>();
    public override void Parse(Hashtable param)
    {
        string key;
        key = "rs";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null) onRespond(-1,null);
            return;
        }

        int _res = 0;
        int _size = 0;

        // A missing size counts as 0, so the rows gathered so far are delivered immediately.
        key = "size";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        else
            _size = int.Parse(param[key].ToString());

        key = "rs";

        if (param.ContainsKey(key))
        {
            ArrayList rank = param[key] as ArrayList;
            
            // Each row is a list read by position: rank, value, UID, role name.
            foreach (ArrayList rs in rank)
            {
                CSAssassin_RankData data = new CSAssassin_RankData();
                data.m_RoleRank = Int32.Parse(rs[0].ToString());
                data.m_RankValue = float.Parse(rs[1].ToString());
                data.m_UserUID = rs[2].ToString();
                data.m_RoleName = rs[3].ToString();

                s_RoleList.Add(data);
            }

            
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // A nonzero size means more packets follow, so rows are kept and no callback fires. For
        // example, a packet with size 1 and 50 rows followed by one with size 0 and 30 rows gives
        // a single callback with 80 rows.
        if (_size == 0)
        {
            if (onRespond != null) onRespond(_res, s_RoleList);
            s_RoleList = new System.Collections.Generic.List<CSAssassin_RankData>();
        }
    }
}
