/*
 * Decodes the elite battle reply, which comes in one of two shapes, and passes an EliteData to
 * onRespond. When the packet holds "rival", only the opponent is read: stats, attribute map,
 * equipment, logistics, two active skills and a passive skill, filled with help from ParseEquip,
 * ParseLogistic and ParseSkill. Without "rival", the top-level progress fields (lv, exp, ap,
 * ap_time, coin, give_exp, give_ap) and the reward list are read instead, and change_reward
 * entries then rewrite matching rewards. In both shapes onRespond fires once with the result code,
 * whatever its value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetEliteBattleRivalS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Gets (-1, null) when "res" is missing; otherwise the result code and a non-null EliteData
    /// whose unread fields keep what EliteData sets on creation.
    /// </summary>
    public static event Action<int, CSRespondData.EliteData> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }

        int res = int.Parse(param[key].ToString());
        CSRespondData.EliteData data = new CSRespondData.EliteData();

        key = "rival";
        // The two shapes are exclusive: a reply with "rival" never has its lv, exp, ap or reward
        // keys read, even if they are present.
        if (param.ContainsKey(key))
        {
            Hashtable packet = param[key] as Hashtable;
            CSRespondData.EliteOpponent rival = new CSRespondData.EliteOpponent();
            // These rival keys are read directly with no ContainsKey check, while logistics, skill
            // and passive_skill below are optional.
            rival.sid = packet["sid"].ToString();
            rival.rid = packet["rid"].ToString();
            rival.auid = packet["auid"].ToString();
            rival.lv = int.Parse(packet["lv"].ToString());
            rival.flag = int.Parse(packet["flag"].ToString());
            rival.hp = int.Parse(packet["hp"].ToString());
            rival.anger = int.Parse(packet["anger"].ToString());
            rival.name = packet["name"].ToString();
            // Each prop value is parsed to int and stored under its key as a string, e.g. {"hp":
            // "120"} gives attribute["hp"] = 120.
            foreach (DictionaryEntry prop in packet["prop"] as Hashtable)
            {
                rival.attribute.Add(prop.Key.ToString(), int.Parse(prop.Value.ToString()));
            }
            // Each equip entry is parsed and also appended raw to rival.equip, then placed in the
            // slot field for its inventory type. Two items of the same type leave the later one in
            // the slot, and types outside these six appear only in rival.equip.
            foreach (Hashtable item in packet["equip"] as ArrayList)
            {
                CSRespondData.EliteEquip equip = ParseEquip(item, rival.equip);
                switch (CSDatabase.instance.GetInventoryTypeById(equip.id))
                {
                    case CSDatabase.InventoryType.Hair:
                        rival.equipHair = equip;
                        break;
                    case CSDatabase.InventoryType.Bikini:
                        rival.equipBikini = equip;
                        break;
                    case CSDatabase.InventoryType.Gloves:
                        rival.equipGloves = equip;
                        break;
                    case CSDatabase.InventoryType.Waist:
                        rival.equipWaist = equip;
                        break;
                    case CSDatabase.InventoryType.Shoes:
                        rival.equipShoes = equip;
                        break;
                    case CSDatabase.InventoryType.Accessory:
                        rival.equipAccessory = equip;
                        break;
                }
            }
            if (packet.ContainsKey("logistics"))
            {
                // Logistics items go only into the typed fields, with no raw copy kept; unmatched
                // types are discarded and a repeated type keeps the last one.
                foreach (Hashtable item in packet["logistics"] as ArrayList)
                {
                    CSRespondData.EliteLogistic logistics = ParseLogistic(item);
                    switch (CSDatabase.instance.GetLogisticsTypeById(logistics.id))
                    {
                        case CSDatabase.LogisticsType.ProtectionStaff:
                            rival.logisticProtectionStaff = logistics;
                            break;
                        case CSDatabase.LogisticsType.Trainer:
                            rival.logisticTrainer = logistics;
                            break;
                        case CSDatabase.LogisticsType.Cheerleading:
                            rival.logisticCheerleading = logistics;
                            break;
                        case CSDatabase.LogisticsType.Mouthguard:
                            rival.logisticMouthguard = logistics;
                            break;
                        case CSDatabase.LogisticsType.FoldingStool:
                            rival.logisticFoldingStool = logistics;
                            break;
                    }
                }
            }
            if (packet.ContainsKey("skill"))
            {
                ArrayList skill = packet["skill"] as ArrayList;
                // ID + 強化
                if (skill.Count > 0) // 技能一
                {
                    rival.skill1 = ParseSkill(skill[0] as Hashtable);
                }
                else
                {
                    // A missing skill slot gets ParseSkill(null)'s placeholder (id "0" and four
                    // zero strengthen values), so skill1 and skill2 are set on every rival path.
                    rival.skill1 = ParseSkill(null);
                }
                if (skill.Count > 1) // 技能二
                {
                    rival.skill2 = ParseSkill(skill[1] as Hashtable);
                }
                else
                {
                    rival.skill2 = ParseSkill(null);
                }
            }
            else
            {
                // With no "skill" key at all, both slots get the same placeholder.
                rival.skill1 = ParseSkill(null);
                rival.skill2 = ParseSkill(null);
            }
            if (packet.ContainsKey("passive_skill"))
            {
                rival.passive_skill = packet["passive_skill"].ToString();
            }
            else
            {
                // An empty string, not null, marks a missing passive skill.
                rival.passive_skill = string.Empty;
            }
            data.rival = rival;
        }
        else
        {
            // Each progress field below is logged when missing and otherwise left as EliteData
            // created it.
            key = "lv";
            if (param.ContainsKey(key))
            {
                data.lv = int.Parse(param[key].ToString());
            }
            else
            {
                Debug.LogWarning("packet key: " + key + " is not exist!");
            }
            
            key = "exp";
            if (param.ContainsKey(key))
            {
                data.exp = int.Parse(param[key].ToString());
            }
            else
            {
                Debug.LogWarning("packet key: " + key + " is not exist!");
            }
            
            key = "ap";
            if (param.ContainsKey(key))
            {
                data.ap = int.Parse(param[key].ToString());
            }
            else
            {
                Debug.LogWarning("packet key: " + key + " is not exist!");
            }
            
            key = "ap_time";
            if (param.ContainsKey(key))
            {
                // Integer division by 1000, e.g. 90500 becomes 90.
                data.ap_time = long.Parse(param[key].ToString()) / 1000;
            }
            else
            {
                Debug.LogWarning("packet key: " + key + " is not exist!");
            }
            
            key = "coin";
            if (param.ContainsKey(key))
            {
                // The coin array is positional: elements 0 to 3 fill gcoin, vcoin, pcoin and ecoin
                // in that order. Unlike its neighbours, a missing "coin" is not logged.
                ArrayList custom_coin = param[key] as ArrayList;
                data.gcoin = int.Parse(custom_coin[0].ToString());
                data.vcoin = int.Parse(custom_coin[1].ToString());
                data.pcoin = int.Parse(custom_coin[2].ToString());
                data.ecoin = int.Parse(custom_coin[3].ToString());
            }
            
            key = "give_exp";
            if (param.ContainsKey(key))
            {
                data.give_exp = int.Parse(param[key].ToString());
            }
            else
            {
                Debug.LogWarning("packet key: " + key + " is not exist!");
            }
            
            key = "give_ap";
            if (param.ContainsKey(key))
            {
                data.give_ap = int.Parse(param[key].ToString());
            }
            else
            {
                Debug.LogWarning("packet key: " + key + " is not exist!");
            }
            
            key = "reward";
            if (param.ContainsKey(key))
            {
                // Each reward is a two-element array [id, amount], e.g. ["x", "3"] gives id "x"
                // and amount 3.
                foreach (ArrayList rewardData in param[key] as ArrayList)
                {
                    CSRespondData.Reward reward = new CSRespondData.Reward();
                    reward.id = rewardData[0].ToString();
                    reward.amount = int.Parse(rewardData[1].ToString());
                    data.reward.Add(reward);
                }
            }
            else
            {
                Debug.LogWarning("packet key: " + key + " is not exist!");
            }

            key = "change_reward";
            if (param.ContainsKey(key))
            {
                // Must run after "reward" is read, since it searches data.reward. Each change
                // entry rewrites the first reward whose id and amount both equal its original_id
                // and original_amount, and stores those originals on it; the break limits one
                // entry to one reward. A rewritten reward no longer matches, so a second identical
                // entry moves on: rewards (A,5),(A,5) with two changes from (A,5) to (B,1) become
                // (B,1),(B,1). Entries matching nothing are ignored.
                foreach (Hashtable rewardData in param[key] as ArrayList)
                {
                    for (int i = 0; i < data.reward.Count; ++i)
                    {
                        if (rewardData["original_id"].ToString() == data.reward[i].id &&
                            int.Parse(rewardData["original_amount"].ToString()) == data.reward[i].amount)
                        {
                            data.reward[i].id = rewardData["id"].ToString();
                            data.reward[i].amount = int.Parse(rewardData["amount"].ToString());
                            data.reward[i].original_id = rewardData["original_id"].ToString();
                            data.reward[i].original_amount = int.Parse(rewardData["original_amount"].ToString());
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.LogWarning("packet key: " + key + " is not exist!");
            }
        }

        if (onRespond != null)
            onRespond(res, data);
    }

    /// <summary>
    /// Builds one EliteEquip from an equip table; a non-null table is also appended, as is, to the
    /// caller's equip list. id, lv and quality are required keys, while slot, prop, buff and
    /// buff_item are optional. A null table gives id "0" with lv and quality 0 and adds nothing to
    /// the list.
    /// </summary>
    private CSRespondData.EliteEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
    {
        CSRespondData.EliteEquip data = new CSRespondData.EliteEquip();
        if (ht != null)
        {
            data.id = ht["id"].ToString();
            data.lv = int.Parse(ht["lv"].ToString());
            data.quality = int.Parse(ht["quality"].ToString());

            if (ht.ContainsKey("slot"))
            {
                foreach (var item in ht["slot"] as ArrayList)
                {
                    data.slot.Add(item.ToString());
                }
            }
            if (ht.ContainsKey("prop"))
            {
                foreach (DictionaryEntry prop in ht["prop"] as Hashtable)
                {
                    data.prop.Add(prop.Key.ToString(), float.Parse(prop.Value.ToString()));
                }
            }
            string key = "buff";
            // buff is read only when present and its text form is non-empty; it must then be a
            // Hashtable of property number to value.
            if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
            {
                foreach (DictionaryEntry prop in ht[key] as Hashtable)
                {
                    int result = -1;
                    // A key that is not an integer makes TryParse set result to 0, replacing the
                    // -1, so the switch sees 0; numbers with no matching eBuffProperty case are
                    // ignored.
                    int.TryParse(prop.Key.ToString(), out result);
                    switch (result)
                    {
                        case (int) eBuffProperty.jab:
                            // TryParse writes straight into the buff field and leaves 0 there when
                            // the value is not a number.
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Jab);
                            break;
                        case (int) eBuffProperty.hook:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Hook);
                            break;
                        case (int) eBuffProperty.upper:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Upper);
                            break;
                        case (int) eBuffProperty.spirit:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Spirit);
                            break;
                        case (int) eBuffProperty.vigor:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Vigor);
                            break;
                        case (int) eBuffProperty.defense_jab:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Defense_Jab);
                            break;
                        case (int) eBuffProperty.defense_hook:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Defense_Hook);
                            break;
                        case (int) eBuffProperty.defense_upper:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Defense_Upper);
                            break;
                        case (int) eBuffProperty.speed_jab:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Speed_Jab);
                            break;
                        case (int) eBuffProperty.speed_hook:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Speed_Hook);
                            break;
                        case (int) eBuffProperty.speed_upper:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Speed_Upper);
                            break;
                        case (int) eBuffProperty.critLV:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.CritLV);
                            break;
                        case (int) eBuffProperty.bloodReply:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.BloodReply);
                            break;
                        case (int) eBuffProperty.critDamage:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.CritDamage);
                            break;
                        case (int) eBuffProperty.bloodAddition:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.BloodAddition);
                            break;
                    }
                }
            }
            key = "buff_item";
            if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
            {
                foreach (var item in ht[key] as ArrayList)
                {
                    data.buffSlot.Add(item.ToString());
                }
            }
            // Added last, so a table whose parsing throws above never reaches the caller's list.
            equip.Add(ht);
        }
        else
        {
            data.id = "0";
            data.lv = 0;
            data.quality = 0;
        }
        return data;
    }
    /// <summary>
    /// Uses the same id, lv, quality, slot and prop layout as ParseEquip, but reads no buffs and
    /// records no raw table; a null table gives id "0" with lv and quality 0.
    /// </summary>
    private CSRespondData.EliteLogistic ParseLogistic(Hashtable ht)
    {
        CSRespondData.EliteLogistic data = new CSRespondData.EliteLogistic();
        if (ht != null)
        {
            data.id = ht["id"].ToString();
            data.lv = int.Parse(ht["lv"].ToString());
            data.quality = int.Parse(ht["quality"].ToString());
            if (ht.ContainsKey("slot"))
            {
                foreach (var item in ht["slot"] as ArrayList)
                {
                    data.slot.Add(item.ToString());
                }
            }
            if (ht.ContainsKey("prop"))
            {
                foreach (DictionaryEntry prop in ht["prop"] as Hashtable)
                {
                    data.prop.Add(prop.Key.ToString(), float.Parse(prop.Value.ToString()));
                }
            }
        }
        else
        {
            data.id = "0";
            data.lv = 0;
            data.quality = 0;
        }
        return data;
    }
    /// <summary>
    /// Reads a skill id and its strengthen_prop list of ints. A null table yields id "0" and
    /// exactly four zero strengthen values; a table without strengthen_prop leaves that list as
    /// EliteSkill creates it.
    /// </summary>
    private CSRespondData.EliteSkill ParseSkill(Hashtable ht)
    {
        CSRespondData.EliteSkill data = new CSRespondData.EliteSkill();
        if (ht != null)
        {
            data.id = ht["id"].ToString();
            if (ht.ContainsKey("strengthen_prop"))
            {
                foreach (var prop in ht["strengthen_prop"] as ArrayList)
                {
                    data.strengthen_prop.Add(int.Parse(prop.ToString()));
                }
            }
        }
        else
        {
            data.id = "0";
            for (int i = 0; i < 4; ++i)
            {
                data.strengthen_prop.Add(0);
            }
        }
        return data;
    }
}
