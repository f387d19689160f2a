/*
 * Turns elite opponent data into fighter records: NewOpponent builds a local opponent as nested
 * Hashtables with fixed equipment and skill ids, while ParseOpponentData reads a server
 * EliteOpponent into a CSElite_PlayerData, capping equipment quality and levels against database
 * tables and deriving logistic values. ParseNpcData then flattens that player data into a
 * CSDatabase.NpcInfo for the fight. The conversions rely on fixed positions: six equipment
 * entries, two skills and five logistic entries in a set order, which ParseNpcData reads back by
 * index, so ParseOpponentData must fill the object first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class CSElite_NPC
{
    /// <summary>
    /// 找對手的 NPC
    /// </summary>
    public static Hashtable NewOpponent( string roleId ) {
        // The record gets a random level from 30 to 49 (Unity's integer Random.Range excludes the
        // upper bound) and the name of a random role, so the name need not belong to roleId.
        Hashtable Opponent = new Hashtable();
        Opponent.Add("sid", "1");
        Opponent.Add("rid", roleId);
        Opponent.Add("auid", "1");
        Opponent.Add("lv", UnityEngine.Random.Range(30,50));
        Opponent.Add("flag", roleId);
        Opponent.Add("name", CSDatabase.instance.GetRandomRole().m_name);

        // Six base properties keyed "1" to "6", each fixed at 1.
        Hashtable OpponentProp = new Hashtable();
        OpponentProp.Add("1", 1);
        OpponentProp.Add("2", 1);
        OpponentProp.Add("3", 1);
        OpponentProp.Add("4", 1);
        OpponentProp.Add("5", 1);
        OpponentProp.Add("6", 1);
        Opponent.Add("prop", OpponentProp);

        // roleId must resolve in the database, since its default hair fills the first equipment
        // slot.
        CSDatabase.RoleInfo RoleData = CSDatabase.instance.GetRoleInfoById(roleId);
        // Six slots in the same order ParseOpponentData uses (hair first); slots 3 and 5 get an
        // empty id but still a full equipment entry.
        ArrayList EquipArray = new ArrayList();
        EquipArray.Add(NewEquip(RoleData.m_defaultHair));
        EquipArray.Add(NewEquip("0102007"));
        EquipArray.Add(NewEquip("0103007"));
        EquipArray.Add(NewEquip(""));
        EquipArray.Add(NewEquip("0105007"));
        EquipArray.Add(NewEquip(""));
        Opponent.Add("equip", EquipArray);

        // Two skills, matching the two skill slots that ParseOpponentData and ParseNpcData fill.
        ArrayList SkillArray = new ArrayList();
        SkillArray.Add(NewSkill("0301001"));
        SkillArray.Add(NewSkill("0301002"));
        Opponent.Add("skill", SkillArray);

        Opponent.Add("hp", 100);
        Opponent.Add("anger", 0);

        return Opponent;
    }
    /// <summary>
    /// Each entry gets the given id, a level and a quality of 1 or 2 (Random.Range(1, 3) excludes
    /// 3), six empty slot strings and five props keyed "1" to "5" at zero.
    /// </summary>
    private static Hashtable NewEquip( string id ) {
        Hashtable Equip = new Hashtable();
        Equip.Add("id", id);
        Equip.Add("lv", UnityEngine.Random.Range(1, 3));
        Equip.Add("quality", UnityEngine.Random.Range( 1 , 3 ));

        ArrayList SlotArray = new ArrayList();
        for (int i = 0 ; i < 6 ; ++i)
        {
            SlotArray.Add("");
        }
        Equip.Add("slot", SlotArray);

        Hashtable EquipProp = new Hashtable();
        EquipProp.Add("1", 0);
        EquipProp.Add("2", 0);
        EquipProp.Add("3", 0);
        EquipProp.Add("4", 0);
        EquipProp.Add("5", 0);
        Equip.Add("prop", EquipProp);

        return Equip;
    }
    /// <summary>
    /// Four strengthen levels at zero, the same count ParseSkill reads from strengthen_prop.
    /// </summary>
    private static Hashtable NewSkill( string id ) {
        Hashtable Skill = new Hashtable();
        Skill.Add("id", id);

        ArrayList SlotArray = new ArrayList();
        SlotArray.Add( 0 );
        SlotArray.Add( 0 );
        SlotArray.Add( 0 );
        SlotArray.Add( 0 );
        Skill.Add("strengthen_prop", SlotArray);

        return Skill;
    }
    
    /// <summary>
    /// Fills the player data in a fixed order: identity, six equipment entries, two skills, the
    /// passive skill, base attributes, hp and rage, and five logistic entries. It then takes either
    /// the full player stat path or the NPC defense path, depending on flag.
    /// </summary>
    public static CSElite_PlayerData ParseOpponentData( CSRespondData.EliteOpponent _Data ) {
        CSElite_PlayerData PlayerData = new CSElite_PlayerData();

        /// 玩家資料
        PlayerData.m_ServerID = _Data.sid;
        PlayerData.m_RoleUID = _Data.auid;
        PlayerData.m_PlayerLv = _Data.lv;

        PlayerData.m_RoleID = _Data.rid.ToString();
        PlayerData.m_RoleName = _Data.name;
        // Any non-zero flag marks an NPC and selects the else branch below; flag 0 takes the full
        // player path.
        if ( _Data.flag == 0 )
            PlayerData.m_IsNPC = false;
        else
            PlayerData.m_IsNPC = true;

        /// 玩家裝備
        PlayerData.m_Equip.Add(ParseEquip(_Data.equipHair));
        // ParseEquip returns an empty entry for a null field, so m_Equip always holds six entries
        // in the order hair, bikini, gloves, waist, shoes, accessory, which ParseNpcData reads as
        // indices 0 to 5.
        PlayerData.m_Equip.Add(ParseEquip(_Data.equipBikini));
        PlayerData.m_Equip.Add(ParseEquip(_Data.equipGloves));
        PlayerData.m_Equip.Add(ParseEquip(_Data.equipWaist));
        PlayerData.m_Equip.Add(ParseEquip(_Data.equipShoes));
        PlayerData.m_Equip.Add(ParseEquip(_Data.equipAccessory));

        /// 玩家技能
        PlayerData.m_Skill[0] = ParseSkill(_Data.skill1);
        // Both skill fields are read unconditionally, and ParseSkill reads the id of its argument,
        // so skill1 and skill2 must be present.
        PlayerData.m_Skill[1] = ParseSkill(_Data.skill2);

        /// Passive Skill
        PlayerData.m_SkillBuff.Add(_Data.passive_skill);

        // RoleData is only read in the NPC branch below, for base defenses.
        CSDatabase.RoleInfo RoleData = CSDatabase.instance.GetRoleInfoById(PlayerData.m_RoleID);

        /// 玩家屬性值
        PlayerData.m_PropertyValue.Jab = _Data.attribute["1"];
        // Attribute keys "1" to "5" map in order to Jab, Hook, Upper, Spirit and Vigor.
        PlayerData.m_PropertyValue.Hook = _Data.attribute["2"];
        PlayerData.m_PropertyValue.Upper = _Data.attribute["3"];
        PlayerData.m_PropertyValue.Spirit = _Data.attribute["4"];
        PlayerData.m_PropertyValue.Vigor = _Data.attribute["5"];
        PlayerData.m_Hp = _Data.hp;
        PlayerData.m_Rage = _Data.anger;

        /// 後勤裝備
        PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticProtectionStaff));
        // The five logistic entries keep this order, and ParseNpcData depends on it: index 0 feeds
        // m_deduceDizzyTime, 1 m_addPlayerExp, 2 m_addRoleExp, 3 m_deduceSkillDamage and 4
        // m_replyDurable.
        PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticTrainer));
        PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticCheerleading));
        PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticMouthguard));
        PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticFoldingStool));


        // For a player, GetRolePropertyValue computes a value from the parsed attributes and that
        // value replaces them. Every entry in _Data.equip then adds its equipment value, and suit
        // skills from the worn ids are appended to m_SkillBuff after the passive skill.
        if (PlayerData.m_IsNPC == false)
        {
            /// 玩家實體資料
            PlayerData.m_PropertyValue = CSDataCenter.GetRolePropertyValue(PlayerData.m_RoleID.ToString(), PlayerData.m_PropertyValue);

            // Equipment values are summed into PVTemp first and added to the role value once;
            // _Data.equip is a separate list from the six typed equipment fields, so ParseEquip's
            // caps do not apply to it.
            CSPropertyValue PVTemp = new CSPropertyValue();
            foreach (Hashtable data in _Data.equip)
            {
                CSPropertyValue TempEquip = CSDataCenter.GetEquipmentPropertyValue(data);
                PVTemp.Add(TempEquip);
            }
            PlayerData.m_PropertyValue.Add(PVTemp);


            // 對手套裝屬性
            string[] EquipId = new string[6];
            // Empty strings fill unworn slots, so the id array always has six entries in slot
            // order for the suit lookup.
            if (_Data.equipHair != null)
                EquipId[0] = _Data.equipHair.id;
            else
                EquipId[0] = string.Empty;

            if (_Data.equipBikini != null)
                EquipId[1] = _Data.equipBikini.id;
            else
                EquipId[1] = string.Empty;

            if (_Data.equipGloves != null)
                EquipId[2] = _Data.equipGloves.id;
            else
                EquipId[2] = string.Empty;

            if (_Data.equipWaist != null)
                EquipId[3] = _Data.equipWaist.id;
            else
                EquipId[3] = string.Empty;

            if (_Data.equipShoes != null)
                EquipId[4] = _Data.equipShoes.id;
            else
                EquipId[4] = string.Empty;

            if (_Data.equipAccessory != null)
                EquipId[5] = _Data.equipAccessory.id;
            else
                EquipId[5] = string.Empty;
            // Each suit whose skill info is set contributes its skill id; a null result adds
            // nothing.
            CSDatabase.SuitSkill SuitSkillData = CSDatabase.instance.GetSuitSkillByEquip(EquipId);
            if (SuitSkillData != null) {
                foreach (CSDatabase.SuitInfo Info in SuitSkillData.Values) {
                    if (Info.m_skillInfo != null) {
                        PlayerData.m_SkillBuff.Add(Info.m_skillInfo.m_id);
                    }
                }
            }
        }
        else
        {
            /// NPC 半成品資料
            PlayerData.m_PropertyValue.Defense_Jab = RoleData.m_baseDefenseJab;
            PlayerData.m_PropertyValue.Defense_Hook = RoleData.m_baseDefenseHook;
            PlayerData.m_PropertyValue.Defense_Upper = RoleData.m_baseDefenseUpper;
        }

        /// 乾淨資料用來給 NPC 
        PlayerData.m_OpponentData = _Data;

        return PlayerData;
    }
    /// <summary>
    /// Data must come from ParseOpponentData, because equipment indices 0 to 5 and logistic indices
    /// 0 to 4 are read directly; its role id must also resolve in the database for the appearance
    /// fields.
    /// </summary>
    public static CSDatabase.NpcInfo ParseNpcData(CSElite_PlayerData Data) {
        CSDatabase.NpcInfo Npc = new CSDatabase.NpcInfo();

        Npc.m_name = Data.m_RoleName;

        //屬性十項
        Npc.m_jab = Data.m_PropertyValue.Jab;
        Npc.m_hook = Data.m_PropertyValue.Hook;
        Npc.m_uppercut = Data.m_PropertyValue.Upper;
        Npc.m_spirit = Data.m_PropertyValue.Spirit;
        Npc.m_vigor = Data.m_PropertyValue.Vigor;
        Npc.m_jabDefense = Data.m_PropertyValue.Defense_Jab;
        Npc.m_hookDefense = Data.m_PropertyValue.Defense_Hook;
        Npc.m_uppercutDefense = Data.m_PropertyValue.Defense_Upper;
        Npc.m_critLv = Data.m_PropertyValue.CritLV;
        Npc.m_bloodReply = Data.m_PropertyValue.BloodReply;
        Npc.m_cirtDamage = Data.m_PropertyValue.CritDamage;
        Npc.m_bloodAddition = Data.m_PropertyValue.BloodAddition;

        // Attack speeds are fixed at 1.1 for every opponent built here rather than taken from the
        // data.
        Npc.m_jabSpeed = 1.1f;
        Npc.m_hookSpeed = 1.1f;
        Npc.m_uppercutSpeed = 1.1f;


        // Face, skin, breast and sound come from the role's defaults, not from the opponent data.
        CSDatabase.RoleInfo RoleData = CSDatabase.instance.GetRoleInfoById(Data.m_RoleID);
        // 外貌
        Npc.m_faceId = RoleData.m_defaultFace;
        Npc.m_skinId = RoleData.m_defaultSkin;
        Npc.m_breastId = RoleData.m_defaultBreast;
        Npc.m_sound = RoleData.m_sound;

        Npc.m_equipIn = new string[6];
        // Only equipment ids carry over; an entry parsed from a null field gives a null id.
        Npc.m_equipIn[0] = Data.m_Equip[0].m_ID;
        Npc.m_equipIn[1] = Data.m_Equip[1].m_ID;
        Npc.m_equipIn[2] = Data.m_Equip[2].m_ID;
        Npc.m_equipIn[3] = Data.m_Equip[3].m_ID;
        Npc.m_equipIn[4] = Data.m_Equip[4].m_ID;
        Npc.m_equipIn[5] = Data.m_Equip[5].m_ID;

        Npc.EliteHP = Data.m_Hp;
        Npc.EliteRage = Data.m_Rage;

        /// 技能
        for (int i = 0 ; i < 2; i++)
        {           
            // Copies exactly two skills, the size of m_Skill in CSElite_PlayerData.
            Npc.m_Skill[i] = Data.m_Skill[i];
        }
        // The list is assigned, not copied, so the NpcInfo and the player data share one list of
        // passive and suit skill ids.
        Npc.m_skillBuff = Data.m_SkillBuff;

        //后勤
        Npc.m_logistic[0] = Data.m_Logistic[0].m_ID;
        Npc.m_logistic[1] = Data.m_Logistic[1].m_ID;
        Npc.m_logistic[2] = Data.m_Logistic[2].m_ID;
        Npc.m_logistic[3] = Data.m_Logistic[3].m_ID;
        Npc.m_logistic[4] = Data.m_Logistic[4].m_ID;

        // These values come from ParseLogistic and are 0 for any entry whose table or fragment
        // lookup failed.
        Npc.m_addPlayerExp = Data.m_Logistic[1].m_Value;
        Npc.m_addRoleExp = Data.m_Logistic[2].m_Value;
        Npc.m_deduceDizzyTime = Data.m_Logistic[0].m_Value;
        Npc.m_deduceSkillDamage = Data.m_Logistic[3].m_Value;
        Npc.m_replyDurable = Data.m_Logistic[4].m_Value;

        return Npc;
    }

    /// <summary>
    /// Copies an equipment record and caps it at table limits: quality at the inventory entry's
    /// m_QualityMax, and level at the star maximum of the fragment it combines from. For example,
    /// quality 6 with a maximum of 5 becomes 5, while values at or below the limit are kept. A null
    /// record gives an entry with default fields and a null id, and a missing table row skips the
    /// caps.
    /// </summary>
    static CSElite_PlayerEquip ParseEquip( CSRespondData.EliteEquip EquipData ) {
        CSElite_PlayerEquip newEquip = new CSElite_PlayerEquip();

        if (EquipData != null)
        {
            newEquip.m_ID = EquipData.id;
            newEquip.m_Quality = EquipData.quality;
            newEquip.m_Lv = EquipData.lv;
            // Slot and prop collections are the response's own objects, shared rather than copied.
            newEquip.m_Slot = EquipData.slot;
            newEquip.m_Prop = EquipData.prop;
            newEquip.m_BuffProperty = EquipData.buffProperty;
            newEquip.m_BuffSlot = EquipData.buffSlot;

            /// 防呆，避免遠端賭假資料導致超過升級上限值。
            CSDatabase.InventoryInfo InventoryData = CSDatabase.instance.GetInventoryInfoById(EquipData.id);
            if (InventoryData != null)
            {
                /// 防呆，防止超過最大品質。
                if (newEquip.m_Quality > InventoryData.m_QualityMax)
                {
                    newEquip.m_Quality = InventoryData.m_QualityMax;
                }

                CSDatabase.FragmentInfo FragmentData = CSDatabase.instance.GetFragmentInfoById(InventoryData.m_CombineFrom);
                if (FragmentData != null)
                {
                    /// 防呆，防止超過裝備升級上限。
                    if (newEquip.m_Lv > FragmentData.m_starMaxLv)
                    {
                        newEquip.m_Lv = FragmentData.m_starMaxLv;
                    }
                }
            }
        }

        return newEquip;
    }
    /// <summary>
    /// Copies a logistic record and applies the same level cap as ParseEquip, but no quality cap.
    /// It then sets m_Value by giving the table entry's Copy() this item's id, quality, level,
    /// slots and props and passing it to CalculateLogisticsValue. m_Value stays 0 when the record
    /// is null or either table lookup returns null.
    /// </summary>
    static CSElite_PlayerLogistic ParseLogistic( CSRespondData.EliteLogistic LogisticData ) {
        CSElite_PlayerLogistic newLogistic = new CSElite_PlayerLogistic();

        if (LogisticData != null)
        {
            newLogistic.m_ID = LogisticData.id;
            newLogistic.m_Quality = LogisticData.quality;
            newLogistic.m_Lv = LogisticData.lv;
            newLogistic.m_Slot = LogisticData.slot;
            newLogistic.m_Prop = LogisticData.prop;
            newLogistic.m_BuffProperty = LogisticData.buffProperty;
            newLogistic.m_BuffSlot = LogisticData.buffSlot;

            /// 防呆，避免遠端賭假資料導致超過升級上限值。
            CSDatabase.LogisticsInfo LogisticInfo = CSDatabase.instance.GetLogisticsInfoById(LogisticData.id);
            if (LogisticInfo != null)
            {
                CSDatabase.FragmentInfo FragmentData = CSDatabase.instance.GetFragmentInfoById(LogisticInfo.m_CombineFrom);
                if (FragmentData != null)
                {
                    if (newLogistic.m_Lv > FragmentData.m_starMaxLv)
                    {
                        newLogistic.m_Lv = FragmentData.m_starMaxLv;
                    }

                    /// 計算後勤技能直
                    CSDatabase.LogisticsInfo CopyInfo = LogisticInfo.Copy();
                    CopyInfo.m_id = newLogistic.m_ID;
                    CopyInfo.Quality = newLogistic.m_Quality;
                    CopyInfo.m_lv = newLogistic.m_Lv;
                    CopyInfo.Slot = newLogistic.m_Slot;
                    CopyInfo.m_prop = newLogistic.m_Prop;
                    newLogistic.m_Value = CSDatabase.instance.CalculateLogisticsValue(CopyInfo);
                }
            }
        }

        return newLogistic;
    }
    /// <summary>
    /// Maps the four strengthen_prop levels by skill type. Foul skills read blood, time, damage and
    /// success from indices 0 to 3, with rage 0. Other skills read blood, rage, time and success,
    /// with damage 0. A skill id not found in the table keeps only its id, with every level at its
    /// default.
    /// </summary>
    static CSDatabase.NpcInfo.Skill ParseSkill( CSRespondData.EliteSkill SkillData ) {
        CSDatabase.NpcInfo.Skill NewSkill = new CSDatabase.NpcInfo.Skill();

        NewSkill.m_Id = SkillData.id;
        CSDatabase.SkillInfo SkillInfo = CSDatabase.instance.GetSkillInfoById(NewSkill.m_Id);
        if (SkillInfo != null)
        {
            if (SkillInfo.m_SkillType == CSDatabase.SkillType.Foul)
            {
                NewSkill.m_LvBlood = SkillData.strengthen_prop[0];
                NewSkill.m_LvRage = 0;
                NewSkill.m_LvTime = SkillData.strengthen_prop[1];
                NewSkill.m_LvDamage = SkillData.strengthen_prop[2];
                NewSkill.m_LvSuccess = SkillData.strengthen_prop[3];
            }
            else
            {
                NewSkill.m_LvBlood = SkillData.strengthen_prop[0];
                NewSkill.m_LvRage = SkillData.strengthen_prop[1];
                NewSkill.m_LvTime = SkillData.strengthen_prop[2];
                NewSkill.m_LvDamage = 0;
                NewSkill.m_LvSuccess = SkillData.strengthen_prop[3];
            }
        }

        return NewSkill;
    }
}

/// <summary>
/// Holds one opponent as ParseOpponentData fills it; m_Index and m_RoleRank are not set there.
/// </summary>
public class CSElite_PlayerData {
    public string m_ServerID;       // Server ID
    public int m_Index;             // Lobby Index
    public string m_RoleUID;        // Player UID
    public int m_RoleRank;
    public int m_PlayerLv;          // Player Level
    public string m_RoleID;
    public string m_RoleName;
    public bool m_IsNPC;

    public List<CSElite_PlayerEquip> m_Equip = new List<CSElite_PlayerEquip>();             // 裝備
    public List<CSElite_PlayerLogistic> m_Logistic = new List<CSElite_PlayerLogistic>();    // 後勤

    /// <summary>
    /// Two fixed skill slots, both copied by ParseNpcData.
    /// </summary>
    public CSDatabase.NpcInfo.Skill[] m_Skill = new CSDatabase.NpcInfo.Skill[2];
    public List<string> m_SkillBuff = new List<string>();    // 被動技能

    /// <summary>
    /// For a player it holds the role value plus the equipment sum; for an NPC, the response
    /// attributes plus base defenses.
    /// </summary>
    public CSPropertyValue m_PropertyValue = new CSPropertyValue();

    public int m_Hp;
    public int m_Rage;

    /// <summary>
    /// ParseOpponentData stores the response object itself here; the caps only change the copies in
    /// m_Equip and m_Logistic, not this object.
    /// </summary>
    public CSRespondData.EliteOpponent m_OpponentData;// 乾淨的对战数据
}

/// <summary>
/// ParseEquip leaves m_PropertyValue unset.
/// </summary>
public class CSElite_PlayerEquip {
    public int m_Lv;
    public int m_Quality;
    public string m_ID;
    public CSPropertyValue m_PropertyValue;

    public List<string> m_Slot;
    public Dictionary<string, float> m_Prop;
    public CSPropertyValue m_BuffProperty = new CSPropertyValue();
    public List<string> m_BuffSlot = new List<string>();
}

public class CSElite_PlayerLogistic { 
    public int m_Lv;
    public int m_Quality;
    public string m_ID;
    /// <summary>
    /// Computed logistic value; it is 0 unless both the logistics and fragment lookups succeed.
    /// </summary>
    public float m_Value;

    public List<string> m_Slot;
    public Dictionary<string, float> m_Prop;
    public CSPropertyValue m_BuffProperty = new CSPropertyValue();
    public List<string> m_BuffSlot = new List<string>();
}
