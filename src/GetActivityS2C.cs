/*
 * Reads the activity-list reply into a result code plus one ActivityData per entry, built by
 * ParseActivity, then raises onRespond once. ParseActivity fills the fixed fields and builds the
 * reward tiers first. It then attaches each tier's goal from the rule list and, depending on the
 * note's shape, a flag, a target item, labels or per-tier required items. A missing result key
 * gives (-1, null); a missing list only logs and sends an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSRespondData;

public class GetActivityS2C : CSCommunication.Receiver
{
    static public event Action<int, List<ActivityData>> onRespond;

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

        List<ActivityData> activities = new List<ActivityData>();

        key = CSSharedData.LIST;
        if (param.ContainsKey(key))
        {
            foreach (Hashtable table in param[key] as ArrayList)
            {
                activities.Add(ParseActivity(table));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(netResult, activities);
    }

    ActivityData ParseActivity(Hashtable table)
    {
        ActivityData data = new ActivityData();
        data.id = ParseString(table, CSSharedData.ID);
        data.title = ParseString(table, CSSharedData.TITLE);
        data.contents = ParseString(table, CSSharedData.CONTENTS);
        data.icon = ParseString(table, CSSharedData.ICON);
        // Times arrive in milliseconds and are stored in seconds by integer division, so 90500
        // becomes 90 and the leftover milliseconds are dropped.
        data.stime = ParseLong(table, CSSharedData.STIME) / 1000;
        data.etime = ParseLong(table, CSSharedData.ETIME) / 1000;
        data.originalType = ParseInt(table, CSSharedData.TYPE);
        data.type = CSDatabase.OriginalTypeToType(data.originalType);

        // reward: one tier { item id: amount } or a list of tiers
        string key = CSSharedData.REWARD;
        if (table.ContainsKey(key))
        {
            // A lone Hashtable is not an ArrayList, so as yields null and the table is wrapped
            // into a one-tier list; both shapes then go through the same loop.
            ArrayList tiers = table[key] as ArrayList;
            if (tiers == null)
            {
                tiers = new ArrayList();
                tiers.Add(table[key]);
            }
            foreach (Hashtable tier in tiers)
            {
                CSActivityReward reward = new CSActivityReward();
                // The index is the count before adding, so tiers get 0, 1, 2 and so on in server
                // order, the same positions the rule and note lists are matched against.
                reward.m_Index = data.reward.Count;
                foreach (DictionaryEntry item in tier)
                {
                    // Each key/value pair of the tier becomes one reward: the key is the item id
                    // and the value is parsed as the amount, in Hashtable enumeration order.
                    reward.m_Reward.Add(CSDatabase.NewRewardInfo(item.Key.ToString(), int.Parse(item.Value.ToString())));
                }
                data.reward.Add(reward);
            }
        }

        // rule: the goal of each tier (an amount, or the IAP note of IAP_Item)
        key = CSSharedData.RULE;
        if (table.ContainsKey(key))
        {
            ArrayList rules = table[key] as ArrayList;
            // Rules are matched to tiers by position and stop at the shorter list, so extra rules
            // are ignored and tiers without a rule keep their m_ID. This block must run after the
            // reward block because it indexes the tiers built there.
            for (int i = 0; i < rules.Count && i < data.reward.Count; i++)
            {
                data.reward[i].m_ID = rules[i].ToString();
            }
        }

        // note: the new/hot flag, the target item id, the label list, or the items each tier needs
        key = CSSharedData.NOTE;
        if (table.ContainsKey(key))
        {
            object note = table[key];
            ArrayList notes = note as ArrayList;
            // The note's shape picks its meaning. A string is the target item and any other
            // non-list value is parsed as the int flag. A list whose first element is a table
            // gives per-tier required items, and any other list, an empty one included, becomes
            // label ints.
            if (note is string)
            {
                data.targetItem = (string)note;
            }
            else if (notes == null)
            {
                data.note = int.Parse(note.ToString());
            }
            else if (notes.Count > 0 && notes[0] is Hashtable)
            {
                // Like rules, required items align with tiers by index and stop at the shorter
                // count; only the first element was tested, so the later ones must be tables too.
                for (int i = 0; i < notes.Count && i < data.reward.Count; i++)
                {
                    foreach (DictionaryEntry item in notes[i] as Hashtable)
                    {
                        data.reward[i].m_TargetItem.Add(CSDatabase.NewRewardInfo(item.Key.ToString(), int.Parse(item.Value.ToString())));
                    }
                }
            }
            else
            {
                // A fresh list replaces Labelnote, so it holds only the labels of this note.
                data.Labelnote = new List<int>();
                foreach (object label in notes)
                {
                    data.Labelnote.Add(int.Parse(label.ToString()));
                }
            }
        }

        return data;
    }
}
