/*
 * Turns a server push about a lost PvP defence into a PvpBattleRecord and raises onRespond with
 * it. A missing or nonzero result code ends parsing with no event at all, unlike the request
 * replies, which report -1 or the code. Each field key is optional: a missing one is logged and
 * leaves that field at the record's default, and the event still fires. Listeners receive only the
 * record, never a result code.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

// Server push: another player beat this player's PvP boxer.
public class BulletinBattleFailS2C : CSCommunication.Receiver
{
    static public event Action<PvpBattleRecord> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSSharedData.RES;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            // Returning without raising the event means listeners never hear of a push that lacks
            // its result key.
            return;
        }
        // A nonzero code drops the push silently, with neither a log nor an event.
        if (int.Parse(param[key].ToString()) != 0)
        {
            return;
        }

        PvpBattleRecord record = new PvpBattleRecord();

        key = CSSharedData.CTIME;
        if (param.ContainsKey(key))
        {
            // Integer division by 1000 truncates, so a value of 12345 is stored as 12.
            record.ctime = long.Parse(param[key].ToString()) / 1000;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.OPPONENT_AUID;
        if (param.ContainsKey(key))
        {
            record.opponent_auid = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.OPPONENT_NAME;
        if (param.ContainsKey(key))
        {
            record.opponent_name = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.OPPONENT_RID;
        if (param.ContainsKey(key))
        {
            record.opponent_rid = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.OPPONENT_LV;
        if (param.ContainsKey(key))
        {
            // int.Parse throws FormatException on a non-numeric value, which aborts the rest of
            // parsing and the event.
            record.opponent_lv = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.VARIATION;
        if (param.ContainsKey(key))
        {
            record.variation = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.FAIL;
        if (param.ContainsKey(key))
        {
            record.fail = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(record);
    }
};
