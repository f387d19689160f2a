/*
 * Parses the reply to reporting a PvP battle into a PvpBattleEnd with victory, fail and rank, plus
 * the opponent details when a nested record table is present, and raises onRespond with the result
 * code and that object. A missing result key gives -1 and null, a nonzero code gives that code and
 * null. Missing top-level keys are logged and keep defaults.
 */
using System;
using System.Collections;
using UnityEngine;
using static CSRespondData;

public class ReportPvPBattleResultsS2C : CSCommunication.Receiver
{
    static public event Action<int, PvpBattleEnd> onRespond;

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

        // Only a zero code gets here, so a non-null PvpBattleEnd always arrives with code 0.
        PvpBattleEnd result = new PvpBattleEnd();

        key = CSSharedData.VICTORY;
        if (param.ContainsKey(key))
        {
            result.victory = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.FAIL;
        if (param.ContainsKey(key))
        {
            result.fail = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = CSSharedData.RANK;
        if (param.ContainsKey(key))
        {
            result.rank = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // the battle record comes only with a win
        key = CSSharedData.RECORD;
        // No warning is logged when this key is absent, since its absence is an expected case.
        if (param.ContainsKey(key))
        {
            Hashtable table = param[key] as Hashtable;
            PvpBattleRecord record = result.record;
            // The nested values are read through the ParseLong, ParseString and ParseInt helpers
            // instead of inline checks; ctime gets the same truncating division by 1000 as in
            // BulletinBattleFailS2C, and no fail key is read into this record.
            record.ctime = ParseLong(table, CSSharedData.CTIME) / 1000;
            record.opponent_auid = ParseString(table, CSSharedData.OPPONENT_AUID);
            record.opponent_name = ParseString(table, CSSharedData.OPPONENT_NAME);
            record.opponent_rid = ParseString(table, CSSharedData.OPPONENT_RID);
            record.opponent_lv = ParseInt(table, CSSharedData.OPPONENT_LV);
            record.variation = ParseInt(table, CSSharedData.VARIATION);
        }

        if (onRespond != null)
            onRespond(netResult, result);
    }
};
