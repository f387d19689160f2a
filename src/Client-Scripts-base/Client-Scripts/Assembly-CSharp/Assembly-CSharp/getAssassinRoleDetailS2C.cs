/*
 * Parses a role-detail reply into CSAssassin_RoleData: role id, two skill strings and equipment. A
 * missing "data" key, an empty data table or a missing "equipInfo" list each raise (-1, null).
 * Each equipment entry goes through ParseEquip, which records its raw table in equip.equip, and is
 * then placed in a slot according to the inventory type CSDatabase reports for its id. Success
 * raises result 0 with the filled data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// packet from server to client
// name : getAssassinRoleDetailS2C
// time : 2018/10/17 下午 05:16:10 (GMT+8:00)
// see document for more detail, auto-generated.
public class getAssassinRoleDetailS2C : CSCommunication.Receiver
{
    public static event Action<int, CSAssassin_RoleData> onRespond;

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

        Hashtable rs = param[key] as Hashtable;
        if (rs.Count == 0)
        {
            Debug.LogWarning("packet data is empty");
            if (onRespond != null) onRespond(-1, null);
            return;
        }

        CSAssassin_RoleData data = new CSAssassin_RoleData();
        data.m_RoleID = int.Parse(rs["roleId"].ToString());
        data.m_Skill_0 = rs["skill"].ToString();
        data.m_Skill_1 = rs["skill2"].ToString();

        int _res = 0;
        CSRespondData.FriendEquipData equip = new CSRespondData.FriendEquipData();
        // If "equipInfo" is absent or is not an ArrayList, the as cast gives null, which counts as
        // failure.
        ArrayList list = rs["equipInfo"] as ArrayList;
        if (list == null)
        {
            Debug.LogWarning("packet key: " + key + " is empty");
            if (onRespond != null) onRespond(-1, null);
            return;
        }

        foreach (Hashtable ht in list)
        {
            CSRespondData.FriendEquip item = ParseEquip(ht, equip.equip);
            // The slot depends only on the item id's inventory type, so when two entries share a
            // type, the later one overwrites the earlier.
            CSDatabase.InventoryType _type = CSDatabase.instance.GetInventoryTypeById(item.id);
            switch (_type)
            {
                case CSDatabase.InventoryType.Hair:
                    equip.equipHair = item;
                    break;
                case CSDatabase.InventoryType.Bikini:
                    equip.equipBikini = item;
                    break;
                case CSDatabase.InventoryType.Gloves:
                    equip.equipGloves = item;
                    break;
                case CSDatabase.InventoryType.Waist:
                    equip.equipWaist = item;
                    break;
                case CSDatabase.InventoryType.Shoes:
                    equip.equipShoes = item;
                    break;
                case CSDatabase.InventoryType.Accessory:
                    equip.equipAccessory = item;
                    break;
                // Items of other types get no named slot and stay only in the raw equip list.
                default:
                    break;
            }
        }
        data.m_Equip = equip;

        if (onRespond != null) onRespond(_res, data);
    }

    /// <summary>
    /// Builds one FriendEquip from an entry table and appends that table to the shared raw list. A
    /// null entry gives a placeholder with id "0", level 0 and quality 0, and nothing is appended.
    /// </summary>
    CSRespondData.FriendEquip ParseEquip(Hashtable ht, System.Collections.Generic.List<Hashtable> equip)
    {
        CSRespondData.FriendEquip equipItem = new CSRespondData.FriendEquip();
        if (ht != null)
        {
            equipItem.id = ht["equipId"].ToString();
            equipItem.lv = int.Parse(ht["equipLv"].ToString());
            equipItem.quality = int.Parse(ht["quality"].ToString());

            string _key = "buff_item";
            // Buffs are read only when the key exists and its string form is non-empty; each
            // element is stringified and added to buffSlot in order.
            if (ht.ContainsKey(_key)
                && !string.IsNullOrEmpty(ht[_key].ToString()))
            {
                foreach (System.Object item in (ht[_key] as ArrayList))
                {
                    equipItem.buffSlot.Add(item.ToString());
                }
            }

            equip.Add(ht);
        }
        else
        {
            equipItem.id = "0";
            equipItem.lv = 0;
            equipItem.quality = 0;
        }
        return equipItem;
    }
}
