/*
 * Decodes a player-info reply into FriendEquipData: the role icon from "rid" and the equipped
 * items. ParseEquip parses each item, which is kept raw in data.equip and placed in one of six
 * typed slots by its inventory type. The result code and data go to onRespond once; a missing
 * "res" sends (-1, null) instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetFriendInfoS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Subscribers get a non-null FriendEquipData whenever "res" is present, even if it holds no
    /// equipment.
    /// </summary>
    public static event Action<int, CSRespondData.FriendEquipData> onRespond;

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
        CSRespondData.FriendEquipData data = new CSRespondData.FriendEquipData();

        data.roleIcon = ParseString(param, "rid");
        
        key = "equip";
        // A missing "equip" is not logged; the data is delivered with no typed slots set by this
        // method.
        if (param.ContainsKey(key))
        {
            // A later item of an already-filled type replaces the earlier one in its slot, while
            // both stay in data.equip; types outside these six are kept only in data.equip.
            foreach (Hashtable item in param[key] as ArrayList)
            {
                CSRespondData.FriendEquip equip = ParseEquip(item, data.equip);
                switch (CSDatabase.instance.GetInventoryTypeById(equip.id))
                {
                    case CSDatabase.InventoryType.Hair:
                        data.equipHair = equip;
                        break;
                    case CSDatabase.InventoryType.Bikini:
                        data.equipBikini = equip;
                        break;
                    case CSDatabase.InventoryType.Gloves:
                        data.equipGloves = equip;
                        break;
                    case CSDatabase.InventoryType.Waist:
                        data.equipWaist = equip;
                        break;
                    case CSDatabase.InventoryType.Shoes:
                        data.equipShoes = equip;
                        break;
                    case CSDatabase.InventoryType.Accessory:
                        data.equipAccessory = equip;
                        break;
                }
            }
        }
        
        if (onRespond != null)
            onRespond(res, data);
    }

    /// <summary>
    /// Builds one FriendEquip from an equip table and appends the table itself to the caller's list
    /// when it is non-null. id, lv and quality are required, while slot, prop, buff and buff_item
    /// are optional. A null table gives id "0", lv 0 and quality 0 and records nothing.
    /// </summary>
    private CSRespondData.FriendEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
    {
        CSRespondData.FriendEquip data = new CSRespondData.FriendEquip();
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
            // Each prop value becomes a float under its key, e.g. {"atk": "12.5"} gives
            // prop["atk"] = 12.5.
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
                    // A non-integer key makes TryParse set result to 0, replacing the -1, so the
                    // switch sees 0; numbers with no matching eBuffProperty case are ignored.
                    int.TryParse(prop.Key.ToString(), out result);
                    switch (result)
                    {
                        case (int)eBuffProperty.jab:
                            // TryParse writes the value directly into the buff field and leaves 0
                            // there when the text is not a number.
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Jab);
                            break;
                        case (int)eBuffProperty.hook:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Hook);
                            break;
                        case (int)eBuffProperty.upper:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Upper);
                            break;
                        case (int)eBuffProperty.spirit:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Spirit);
                            break;
                        case (int)eBuffProperty.vigor:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Vigor);
                            break;
                        case (int)eBuffProperty.defense_jab:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Defense_Jab);
                            break;
                        case (int)eBuffProperty.defense_hook:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Defense_Hook);
                            break;
                        case (int)eBuffProperty.defense_upper:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Defense_Upper);
                            break;
                        case (int)eBuffProperty.speed_jab:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Speed_Jab);
                            break;
                        case (int)eBuffProperty.speed_hook:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Speed_Hook);
                            break;
                        case (int)eBuffProperty.speed_upper:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.Speed_Upper);
                            break;
                        case (int)eBuffProperty.critLV:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.CritLV);
                            break;
                        case (int)eBuffProperty.bloodReply:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.BloodReply);
                            break;
                        case (int)eBuffProperty.critDamage:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.CritDamage);
                            break;
                        case (int)eBuffProperty.bloodAddition:
                            float.TryParse(prop.Value.ToString(), out data.buffProperty.BloodAddition);
                            break;
                    }
                }
            }
            key = "buff_item";
            // buff_item entries are stored as strings in buffSlot, in array order.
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
}
