/*
 * Reads another player's equipped items from the roleInfo array and sorts them into
 * FriendEquipData slots. ParseEquip turns each raw table into a FriendEquip and also keeps the raw
 * table in ReceiveData.equip. CSDatabase then maps the item id to an inventory type, which picks
 * the slot. A missing roleInfo reports -1 and an empty one reports 1001, both with null data;
 * otherwise the result is 0.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using static CSCommunication;
using static CSRespondData;
using System.Collections.Generic;

public class getRoleDetailS2C : Receiver
{

    public static event Action<int,FriendEquipData> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "roleInfo";   // result
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");

            if (onRespond != null)
                onRespond(-1, null);
            return;
        }


        int result = 0;
        FriendEquipData ReceiveData = new FriendEquipData();
        if (param.ContainsKey(key))
        {
            ArrayList jsonEquipInfo = param[key] as ArrayList;
            if (jsonEquipInfo.Count <= 0)
            {
                Debug.LogWarning("packet key: " + key + " is empty");
                if (onRespond != null)
                    onRespond(1001, null);
                return;
            }


            foreach (Hashtable ht in jsonEquipInfo)
            {
                FriendEquip m_equipdata = ParseEquip(ht, ReceiveData.equip);
                // Items whose type matches none of these six slots stay only in the raw equip
                // list. A later item of the same type overwrites the earlier one in its slot.
                switch (CSDatabase.instance.GetInventoryTypeById(m_equipdata.id))
                {
                    case CSDatabase.InventoryType.Hair:
                        ReceiveData.equipHair = m_equipdata;
                        break;
                    case CSDatabase.InventoryType.Bikini:
                        ReceiveData.equipBikini = m_equipdata;
                        break;
                    case CSDatabase.InventoryType.Gloves:
                        ReceiveData.equipGloves = m_equipdata;
                        break;
                    case CSDatabase.InventoryType.Waist:
                        ReceiveData.equipWaist = m_equipdata;
                        break;
                    case CSDatabase.InventoryType.Shoes:
                        ReceiveData.equipShoes = m_equipdata;
                        break;
                    case CSDatabase.InventoryType.Accessory:
                        ReceiveData.equipAccessory = m_equipdata;
                        break;
                }
            }
            
        }

        // send respond to unityobject
        if (onRespond != null)
            onRespond(result, ReceiveData);
    }

    /// <summary>
    /// For a non-null table, returns a filled FriendEquip and appends that table to the given list.
    /// For null, returns id "0" with level and quality 0 and adds nothing.
    /// </summary>
    FriendEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
    {
        FriendEquip m_equip = new FriendEquip();

        if (ht != null)
        {
            m_equip.id = ht["equipId"].ToString();
            m_equip.lv = int.Parse(ht["equipLv"].ToString());
            m_equip.quality = int.Parse(ht["quality"].ToString());

            string buffKey = "buff_item";
            // An empty buff_item value is skipped before the cast, so only an actual array fills
            // buffSlot, with each entry stored in its string form.
            if (ht.ContainsKey(buffKey) && !string.IsNullOrEmpty(ht[buffKey].ToString()))
            {
                foreach (object buffItem in (ArrayList)ht[buffKey])
                {
                    m_equip.buffSlot.Add(buffItem.ToString());
                }
            }
            equip.Add(ht);
        }
        else
        {
            m_equip.id = "0";
            m_equip.lv = 0;
            m_equip.quality = 0;
        }

        return m_equip;
    }
}
