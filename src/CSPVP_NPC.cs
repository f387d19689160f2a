/*
 * Builds PvP opponent data in three shapes. NewOpponent makes a random NPC record as a positional
 * ArrayList, ParseOpponentData turns a server PvpOpponent into a CSPVP_PlayerData, and
 * ParseNpcData turns that into the CSDatabase.NpcInfo used for a fight. The private helpers each
 * parse one equipment, logistic or skill entry and clamp its level and quality against the
 * database tables. ParseNpcData relies on the fixed slots that ParseOpponentData builds: six
 * equipment entries, two skills and five logistics. CSDatabase.instance must be loaded before any
 * of these run.
 */
using UnityEngine;
using System.Collections;
using System;


public class CSPVP_NPC
{
	/// <summary>
	/// Values are appended in a fixed order and read by position, so adding or moving one shifts
	/// every later field. Random.Range with int arguments excludes its upper bound, so power,
	/// player level and role level fall in 50..99.
	/// </summary>
	public static ArrayList NewOpponent(int rank)
	{
		ArrayList result = new ArrayList();

		result.Add(rank); // 排行榜
		result.Add(1); // 是否為NPC
		result.Add(UnityEngine.Random.Range(50, 100)); // 戰力
		result.Add(UnityEngine.Random.Range(50, 100)); // 玩家等級
		result.Add(rank); // 玩家名次
		result.Add(CSDatabase.instance.GetRandomRole().m_name); // 玩家名稱
		// Gives role IDs 1100001 through 1100006, because the offset is 0..5.
		result.Add((1100001 + UnityEngine.Random.Range(0, 6)).ToString()); // 角色ID
		result.Add(UnityEngine.Random.Range(50, 100)); // 角色等級

		Hashtable attribute = new Hashtable();
		attribute.Add("1", 1);
		attribute.Add("2", 1);
		attribute.Add("3", 1);
		attribute.Add("4", 1);
		attribute.Add("5", 1);
		attribute.Add("6", 1);
		result.Add(attribute); // 能力值

		result.Add(NewEquip("0101007")); // 裝備
		result.Add(NewEquip("0102007"));
		result.Add(NewEquip("0103007"));
		result.Add(NewEquip(string.Empty));
		result.Add(NewEquip("0105007"));
		result.Add(NewEquip(string.Empty));
		result.Add(NewSkill("0301001")); // 技能
		result.Add(NewSkill("0301002"));
		result.Add(NewSkill("0301002"));
		// Three skill entries are followed by five empty strings that fill the remaining skill
		// positions before the passive skill ID.
		result.Add(string.Empty);
		result.Add(string.Empty);
		result.Add(string.Empty);
		result.Add(string.Empty);
		result.Add(string.Empty);
		result.Add("0302001"); // 被動技

		return result;
	}

	/// <summary>
	/// Level and quality are 1 or 2, since the upper bound is excluded. Six empty slots and five
	/// zeroed props give the record the same shape as a real equipment entry.
	/// </summary>
	private static Hashtable NewEquip(string id)
	{
		Hashtable result = new Hashtable();

		result.Add("id", id);
		result.Add("lv", UnityEngine.Random.Range(1, 3));
		result.Add("quality", UnityEngine.Random.Range(1, 3));
		ArrayList slot = new ArrayList();
		for (int i = 0; i < 6; i++)
		{
			slot.Add(string.Empty);
		}
		result.Add("slot", slot);
		Hashtable prop = new Hashtable();
		prop.Add("1", 0);
		prop.Add("2", 0);
		prop.Add("3", 0);
		prop.Add("4", 0);
		prop.Add("5", 0);
		result.Add("prop", prop);

		return result;
	}

	/// <summary>
	/// Four zeroed strengthening values, the length ParseSkill reads at indices 0..3.
	/// </summary>
	private static Hashtable NewSkill(string id)
	{
		Hashtable result = new Hashtable();

		result.Add("id", id);
		ArrayList strengthen_prop = new ArrayList();
		strengthen_prop.Add(0);
		strengthen_prop.Add(0);
		strengthen_prop.Add(0);
		strengthen_prop.Add(0);
		result.Add("strengthen_prop", strengthen_prop);

		return result;
	}

	public static CSPVP_PlayerData ParseOpponentData(int Index, CSRespondData.PvpOpponent _Data)
	{
		CSPVP_PlayerData Data = new CSPVP_PlayerData();
		Data.m_Index = Index;
		Data.m_RoleUID = _Data.auid;
		Data.m_RoleRank = _Data.rank;
		Data.m_RoleLv = _Data.roleLv;
		Data.m_RoleID = _Data.roleId.ToString();
		Data.m_RoleName = _Data.playername;
		Data.m_Win = _Data.win;
		Data.m_Lose = _Data.lose;

		// Any nonzero npc value counts as an NPC.
		if (_Data.npc == 0)
			Data.m_IsNPC = false;
		else
			Data.m_IsNPC = true;

		// This order sets the indices ParseNpcData reads: 0 hair, 1 bikini, 2 gloves, 3 waist, 4
		// shoes, 5 accessory.
		Data.m_Equip.Add(ParseEquip(_Data.equipHair));
		Data.m_Equip.Add(ParseEquip(_Data.equipBikini));
		Data.m_Equip.Add(ParseEquip(_Data.equipGloves));
		Data.m_Equip.Add(ParseEquip(_Data.equipWaist));
		Data.m_Equip.Add(ParseEquip(_Data.equipShoes));
		Data.m_Equip.Add(ParseEquip(_Data.equipAccessory));
		Data.m_Skill[0] = ParseSkill(_Data.skill1);
		Data.m_Skill[1] = ParseSkill(_Data.skill2);
		// The passive skill is always the first buff; suit skills for players are appended after
		// it.
		Data.m_SkillBuff.Add(_Data.passive_skill);

		var id = Data.m_RoleID;
		var roleInfo = CSDatabase.instance.GetRoleInfoById(id);
		Data.m_PropertyValue.Jab = _Data.attribute["1"];
		Data.m_PropertyValue.Hook = _Data.attribute["2"];
		Data.m_PropertyValue.Upper = _Data.attribute["3"];
		Data.m_PropertyValue.Spirit = _Data.attribute["4"];
		Data.m_PropertyValue.Vigor = _Data.attribute["5"];

		// Order: 0 protection staff, 1 trainer, 2 cheerleading, 3 mouthguard, 4 folding stool.
		Data.m_Logistic.Add(ParseLogistic(_Data.logisticProtectionStaff));
		Data.m_Logistic.Add(ParseLogistic(_Data.logisticTrainer));
		Data.m_Logistic.Add(ParseLogistic(_Data.logisticCheerleading));
		Data.m_Logistic.Add(ParseLogistic(_Data.logisticMouthguard));
		Data.m_Logistic.Add(ParseLogistic(_Data.logisticFoldingStool));

		// Players start from role-based stats, then add the summed properties of every entry in
		// _Data.equip and any suit skills matched by the six worn IDs. This branch reads .id from
		// all six equipment fields, so they must be non-null here.
		if (!Data.m_IsNPC)
		{
			Data.m_PropertyValue = CSDataCenter.GetRolePropertyValue(_Data.roleId.ToString(), Data.m_PropertyValue);
			var temp = new CSPropertyValue();
			foreach (Hashtable prop in _Data.equip)
			{
				var property = CSDataCenter.GetEquipmentPropertyValue(prop);
				temp.Add(property);
			}
			Data.m_PropertyValue.Add(temp);
			var ids = new string[] 
			{ 
				_Data.equipHair.id,
				_Data.equipBikini.id,
				_Data.equipGloves.id,
				_Data.equipWaist.id,
				_Data.equipShoes.id,
				_Data.equipAccessory.id
			};
			var suitSkill = CSDatabase.instance.GetSuitSkillByEquip(ids);
			if (suitSkill != null)
			{
				foreach (CSDatabase.SuitInfo info in suitSkill.Values)
				{
					if (info.m_skillInfo != null)
					{
						Data.m_SkillBuff.Add(info.m_skillInfo.m_id);
					}
				}
			}
			Data.m_AIType = _Data.ai_type;
		}
		else
		{
			// NPCs only add the role table's base defenses; m_AIType stays null.
			Data.m_PropertyValue.Defense_Jab = roleInfo.m_baseDefenseJab;
			Data.m_PropertyValue.Defense_Hook = roleInfo.m_baseDefenseHook;
			Data.m_PropertyValue.Defense_Upper = roleInfo.m_baseDefenseUpper;
		}

		Data.m_PvpOpponentData = _Data;

		return Data;
	}

	/// <summary>
	/// Data must have six equipment entries, two skills and five logistics, as ParseOpponentData
	/// builds; shorter lists throw on indexing.
	/// </summary>
	public static CSDatabase.NpcInfo ParseNpcData(CSPVP_PlayerData Data)
	{
		CSDatabase.NpcInfo npcInfo = new CSDatabase.NpcInfo();

		npcInfo.m_name = Data.m_RoleName;
		npcInfo.m_lv = Data.m_RoleLv;
		npcInfo.m_jab = Data.m_PropertyValue.Jab;
		npcInfo.m_hook = Data.m_PropertyValue.Hook;
		npcInfo.m_uppercut = Data.m_PropertyValue.Upper;
		npcInfo.m_spirit = Data.m_PropertyValue.Spirit;
		npcInfo.m_vigor = Data.m_PropertyValue.Vigor;
		npcInfo.m_jabDefense = Data.m_PropertyValue.Defense_Jab;
		npcInfo.m_hookDefense = Data.m_PropertyValue.Defense_Hook;
		npcInfo.m_uppercutDefense = Data.m_PropertyValue.Defense_Upper;
		npcInfo.m_critLv = Data.m_PropertyValue.CritLV;
		npcInfo.m_bloodReply = Data.m_PropertyValue.BloodReply;
		npcInfo.m_bloodAddition = Data.m_PropertyValue.BloodAddition;
		npcInfo.m_cirtDamage = Data.m_PropertyValue.CritDamage;

		// Punch speeds are fixed at 1.1 for every opponent, and appearance comes from the role
		// table defaults.
		npcInfo.m_jabSpeed = 1.1f;
		npcInfo.m_hookSpeed = 1.1f;
		npcInfo.m_uppercutSpeed = 1.1f;

		var opponentId = Data.m_RoleID;
		var roleInfo = CSDatabase.instance.GetRoleInfoById(opponentId);
		npcInfo.m_faceId = roleInfo.m_defaultFace;
		npcInfo.m_skinId = roleInfo.m_defaultSkin;
		npcInfo.m_breastId = roleInfo.m_defaultBreast;
		npcInfo.m_sound = roleInfo.m_sound;

		npcInfo.m_equipIn = new string[6];
		npcInfo.m_equipIn[0] = Data.m_Equip[0].m_ID;
		npcInfo.m_equipIn[1] = Data.m_Equip[1].m_ID;
		npcInfo.m_equipIn[2] = Data.m_Equip[2].m_ID;
		npcInfo.m_equipIn[3] = Data.m_Equip[3].m_ID;
		npcInfo.m_equipIn[4] = Data.m_Equip[4].m_ID;
		npcInfo.m_equipIn[5] = Data.m_Equip[5].m_ID;

		for (int i = 0; i < 2; i++)
		{
			npcInfo.m_Skill[i] = Data.m_Skill[i];
		}

		npcInfo.AIType = Data.m_AIType;
		// Assigns the same list rather than a copy, so later changes to either one show in both.
		npcInfo.m_skillBuff = Data.m_SkillBuff;

		npcInfo.m_logistic[0] = Data.m_Logistic[0].m_ID;
		npcInfo.m_logistic[1] = Data.m_Logistic[1].m_ID;
		npcInfo.m_logistic[2] = Data.m_Logistic[2].m_ID;
		npcInfo.m_logistic[3] = Data.m_Logistic[3].m_ID;
		npcInfo.m_logistic[4] = Data.m_Logistic[4].m_ID;
		// Slot 1's value goes to player EXP, slot 2 to role EXP, slot 0 to m_deduceDizzyTime, slot
		// 3 to m_deduceSkillDamage and slot 4 to m_replyDurable.
		npcInfo.m_addPlayerExp = Data.m_Logistic[1].m_Value;
		npcInfo.m_addRoleExp = Data.m_Logistic[2].m_Value;
		npcInfo.m_deduceDizzyTime = Data.m_Logistic[0].m_Value;
		npcInfo.m_deduceSkillDamage = Data.m_Logistic[3].m_Value;
		npcInfo.m_replyDurable = Data.m_Logistic[4].m_Value;

		return npcInfo;
	}

	/// <summary>
	/// A null entry gives an empty equipment with a null ID and zero level and quality. Quality is
	/// capped at the item's m_QualityMax, so 7 with a maximum of 5 becomes 5. Level is capped at
	/// the star maximum of the fragment the item combines from. Items missing from the tables keep
	/// the server values.
	/// </summary>
	private static CSPVP_PlayerEquip ParseEquip(CSRespondData.PvpEquip EquipData)
	{
		CSPVP_PlayerEquip Data = new CSPVP_PlayerEquip();
		if (EquipData != null)
		{
			Data.m_ID = EquipData.id;
			Data.m_Quality = EquipData.quality;
			Data.m_Lv = EquipData.lv;
			// The slot and prop collections are assigned by reference and shared with the server
			// record.
			Data.m_Slot = EquipData.slot;
			Data.m_Prop = EquipData.prop;
			Data.m_BuffProperty = EquipData.buffProperty;
			Data.m_BuffSlot = EquipData.buffSlot;
			var info = CSDatabase.instance.GetInventoryInfoById(EquipData.id);
			if (info != null)
			{
				if (Data.m_Quality > info.m_QualityMax)
				{ // 品質超過最大值
					Data.m_Quality = info.m_QualityMax;
				}

				var fragment = CSDatabase.instance.GetFragmentInfoById(info.m_CombineFrom);
				if (fragment != null)
				{ // 星數超過最大值
					if (Data.m_Lv > fragment.m_starMaxLv)
						Data.m_Lv = fragment.m_starMaxLv;
				}
			}
		}

		return Data;
	}

	/// <summary>
	/// Same null handling and level cap as ParseEquip, but without a quality cap. m_Value is
	/// computed only when both the logistics entry and its fragment exist; otherwise it stays 0.
	/// </summary>
	private static CSPVP_PlayerLogistic ParseLogistic(CSRespondData.PvpLogistic LogisticData)
	{
		CSPVP_PlayerLogistic Data = new CSPVP_PlayerLogistic();
		if (LogisticData != null)
		{
			Data.m_ID = LogisticData.id;
			Data.m_Quality = LogisticData.quality;
			Data.m_Lv = LogisticData.lv;
			Data.m_Slot = LogisticData.slot;
			Data.m_Prop = LogisticData.prop;
			Data.m_BuffProperty = LogisticData.buffProperty;
			Data.m_BuffSlot = LogisticData.buffSlot;
			var info = CSDatabase.instance.GetLogisticsInfoById(LogisticData.id);
			if (info != null)
			{
				var fragment = CSDatabase.instance.GetFragmentInfoById(info.m_CombineFrom);
				if (fragment != null)
				{ // 星數超過最大值
					if (Data.m_Lv > fragment.m_starMaxLv)
						Data.m_Lv = fragment.m_starMaxLv;

					// 計算數值
					var temp = info.Copy();
					// Fills the object returned by info.Copy() with this opponent's ID, quality,
					// level, slots and props, so the calculation uses them.
					temp.m_id = Data.m_ID;
					temp.Quality = Data.m_Quality;
					temp.m_lv = Data.m_Lv;
					temp.Slot = Data.m_Slot;
					temp.m_prop = Data.m_Prop;
					Data.m_Value = CSDatabase.instance.CalculateLogisticsValue(temp);
				}

			}
		}

		return Data;
	}

	/// <summary>
	/// SkillData must be non-null, and strengthen_prop must hold at least four values. For an
	/// unknown skill only the ID is set and every level stays 0.
	/// </summary>
	private static CSDatabase.NpcInfo.Skill ParseSkill(CSRespondData.PvpSkill SkillData)
	{
		CSDatabase.NpcInfo.Skill Data = new CSDatabase.NpcInfo.Skill();
		Data.m_Id = SkillData.id;
        var info = CSDatabase.instance.GetSkillInfoById(Data.m_Id);
        if( info != null )
        {
            // Foul skills read [damage, success, rage, time] and have no blood level. Other skills
            // read [damage, rage, blood, time] and have no success level. For example, {2,0,1,3}
            // gives a non-foul skill damage 2, rage 0, blood 1 and time 3.
            if (info.m_SkillType == CSDatabase.SkillType.Foul)
            {
                Data.m_LvDamage = SkillData.strengthen_prop[0];
                Data.m_LvSuccess = SkillData.strengthen_prop[1];
                Data.m_LvRage = SkillData.strengthen_prop[2];
                Data.m_LvTime = SkillData.strengthen_prop[3];
                Data.m_LvBlood = 0;
            }
            else
            {
                Data.m_LvDamage = SkillData.strengthen_prop[0];
                Data.m_LvSuccess = 0;
                Data.m_LvRage = SkillData.strengthen_prop[1];
                Data.m_LvTime = SkillData.strengthen_prop[3];
                Data.m_LvBlood = SkillData.strengthen_prop[2];
            }
        }

		return Data;
	}
}
