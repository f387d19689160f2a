/*
 * Turns a server reply listing past PvP battles into PvpBattleRecord objects and hands them, with
 * the numeric result code, to whoever subscribed to onRespond. Parse first requires the RES code,
 * then walks the LIST array and copies each known field into a record. A missing field only logs a
 * warning and leaves that record member at its default, so a record is still added. Subscribers
 * get a list that may be empty but is never null unless RES itself was absent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using static CSRespondData;

public class GetPvPBattleRecordS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Raised once per Parse call with the result code and an ArrayList of PvpBattleRecord; it is
    /// static, so every subscriber sees every reply.
    /// </summary>
    static public event Action<int, ArrayList> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            // Without a result code nothing else is parsed; subscribers get -1 and a null list,
            // which they must tell apart from an empty list.
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int NetResult = int.Parse(param[key].ToString());

        ArrayList battlerecordList = new ArrayList();

        key = CSSharedData.LIST;
        if (param.ContainsKey(key))
        {
            // The array is read once before the loop, so reusing key for the field names inside
            // the loop does not change what is iterated.
            foreach (Hashtable table in param[key] as ArrayList)
            {
                // Empty entries are dropped, so the output may hold fewer records than the server
                // array.
                if (0 == table.Count)
                {
                    continue;
                }
                PvpBattleRecord record = new PvpBattleRecord();

                key = CSSharedData.CTIME;
                if (table.ContainsKey(key))
                {
                    // Integer division drops the remainder, so 1700000000999 becomes 1700000000.
                    record.ctime = long.Parse(table[key].ToString()) / 1000;
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = CSSharedData.OPPONENT_AUID;
                if (table.ContainsKey(key))
                {
                    record.opponent_auid = table[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = CSSharedData.OPPONENT_NAME;
                if (table.ContainsKey(key))
                {
                    record.opponent_name = table[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = CSSharedData.OPPONENT_RID;
                if (table.ContainsKey(key))
                {
                    record.opponent_rid = table[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = CSSharedData.OPPONENT_LV;
                if (table.ContainsKey(key))
                {
                    record.opponent_lv = int.Parse(table[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = CSSharedData.VARIATION;
                if (table.ContainsKey(key))
                {
                    record.variation = int.Parse(table[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                battlerecordList.Add(record);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // When LIST is missing this still fires with the real result code and an empty list.
        if (onRespond != null)
            onRespond(NetResult, battlerecordList);
    }
};
