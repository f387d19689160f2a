/*
 * Loads the text tables for NPCs, roles, role interactions, the server list, PvP rewards and skill
 * descriptions into CSDatabase's shared collections, and answers lookups against them. Each loader
 * reads a table with LoadTextData and passes ParseTextData a callback that receives one row's
 * fields as a string array. JSON cells in those rows are decoded with MiniJSON into Hashtable or
 * ArrayList values. The lookups read the same collections (m_npcTable, m_roleTable, m_Network and
 * m_NetworkOrder, m_PvpRewardData, m_RoleInteractive, m_effectDescription), and several also read
 * the current player's role and level from CSDataCenter.m_PKRoleInfo. LoadRoleInteractiveData
 * sizes its per-role data from GetRoleCount, so the role table must be loaded first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CSDatabase
{
	//Npc
	void LoadNpcInfoData()
	{
		string text = LoadTextData ("npc_info", string.Empty, true);
		ParseTextData (text, (string[] fields) => {

			// Rows with fewer than nine fields are logged and skipped, because fields 0 to 8 are
			// read unconditionally below; fields 9 and above are optional.
			if (fields.Length < 9) {
				Debug.Log ("There are not enough fields in npc_info");
				return;
			}

			NpcInfo npcInfo = new NpcInfo ();
			// init() runs before any field is assigned, so the arrays and lists written below
			// (m_equipIn, m_Skill, m_skillBuff and the weakness lists) must already exist once it
			// returns.
			npcInfo.init ();

			npcInfo.m_id = fields [0];
			npcInfo.m_name = CSLocalization.Get(fields [1]);


			// Field 2 is a JSON object whose string keys select a stat; an absent key leaves that
			// stat unchanged, and each present value goes through float.Parse. For example,
			// {"1":12,"6":3} sets only m_jab to 12 and m_jabDefense to 3.
			Hashtable htPk = (Hashtable)MiniJSON.jsonDecode (fields [2]);
			string key = "1";
			if (htPk.ContainsKey (key))
				npcInfo.m_jab = float.Parse (htPk [key].ToString ());

			key = "2";
			if (htPk.ContainsKey (key))
				npcInfo.m_hook = float.Parse (htPk [key].ToString ());

			key = "3";
			if (htPk.ContainsKey (key))
				npcInfo.m_uppercut = float.Parse (htPk [key].ToString ());

			key = "5";
			if (htPk.ContainsKey (key))
				npcInfo.m_vigor = float.Parse (htPk [key].ToString ());

			key = "4";
			if (htPk.ContainsKey (key))
				npcInfo.m_spirit = float.Parse (htPk [key].ToString ());

			key = "6";
			if (htPk.ContainsKey (key))
				npcInfo.m_jabDefense = float.Parse (htPk [key].ToString ());

			key = "7";
			if (htPk.ContainsKey (key))
				npcInfo.m_hookDefense = float.Parse (htPk [key].ToString ());

			key = "8";
			if (htPk.ContainsKey (key))
				npcInfo.m_uppercutDefense = float.Parse (htPk [key].ToString ());

			key = "11";
			if (htPk.ContainsKey (key))
				npcInfo.m_jabSpeed = float.Parse (htPk [key].ToString ());

			key = "12";
			if (htPk.ContainsKey (key))
				npcInfo.m_hookSpeed = float.Parse (htPk [key].ToString ());

			key = "13";
			if (htPk.ContainsKey (key))
				npcInfo.m_uppercutSpeed = float.Parse (htPk [key].ToString ());

			key = "21";
			if (htPk.ContainsKey (key))
				npcInfo.m_critLv = float.Parse (htPk [key].ToString ());

			key = "22";
			if (htPk.ContainsKey (key))
				npcInfo.m_bloodReply = float.Parse (htPk [key].ToString ());

			key = "23";
			if (htPk.ContainsKey (key))
				npcInfo.m_cirtDamage = float.Parse (htPk [key].ToString ());

			key = "24";
			if (htPk.ContainsKey (key))
				npcInfo.m_bloodAddition = float.Parse (htPk [key].ToString ());

			npcInfo.m_faceId = fields [3];
			npcInfo.m_skinId = fields [4];
			npcInfo.m_breastId = fields [5];

			// Field 6 is a JSON array read at indexes 0 to 5, so it needs at least six entries. A
			// null entry leaves that slot untouched, and a "0" entry is stored as an empty string.
			ArrayList equip = (ArrayList)MiniJSON.jsonDecode (fields [6]);
			for (int i = 0; i < 6; i++) {
				if (equip [i] != null) {
					npcInfo.m_equipIn [i] = equip [i].ToString ();
					if (npcInfo.m_equipIn [i] == "0")
						npcInfo.m_equipIn [i] = string.Empty;
				}
			}
			// 技能

			Hashtable skill = (Hashtable)MiniJSON.jsonDecode (fields [7]);
			// Fields 7 and 8 each describe one skill as a JSON object, filling m_Skill[0] and
			// m_Skill[1]. When a cell decodes to null, that slot is not created. int.TryParse
			// writes 0 to any level value that is not an integer.
			string tempkey = string.Empty;
			if (skill != null) {
				npcInfo.m_Skill [0] = new NpcInfo.Skill ();
				tempkey = "id";
				if (skill.ContainsKey (tempkey))
					npcInfo.m_Skill [0].m_Id = skill [tempkey].ToString ();
				tempkey = "damage";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [0].m_LvDamage);
				tempkey = "success";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [0].m_LvSuccess);
				tempkey = "time";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [0].m_LvTime);

				tempkey = "rage";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [0].m_LvRage);

				tempkey = "blood";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [0].m_LvBlood);
				skill = null;
			}

			skill = (Hashtable)MiniJSON.jsonDecode (fields [8]);

			if (skill != null) {
				npcInfo.m_Skill [1] = new NpcInfo.Skill ();
				tempkey = "id";
				if (skill.ContainsKey (tempkey))
					npcInfo.m_Skill [1].m_Id = skill [tempkey].ToString ();
				tempkey = "damage";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [1].m_LvDamage);
				tempkey = "success";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [1].m_LvSuccess);
				tempkey = "time";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [1].m_LvTime);

				tempkey = "rage";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [1].m_LvRage);

				tempkey = "blood";
				if (skill.ContainsKey (tempkey))
					int.TryParse (skill [tempkey].ToString (), out npcInfo.m_Skill [1].m_LvBlood);
			}

			// Each optional field is read only when the row is long enough, so shorter rows keep
			// whatever values those members held before.
			if (fields.Length > 9)
				npcInfo.m_sound = fields [9];
			if (fields.Length > 10)
				npcInfo.m_skillBuff.Add (fields [10]);

			if (fields.Length > 11)
				npcInfo.m_headIcon = fields [11];

            if (fields.Length > 12)
				npcInfo.m_headFrame = fields [12];

            // A non-integer cell stores 0 here.
            if (fields.Length > 13)
                int.TryParse(fields[13], out npcInfo.m_weaknessAddition);

            // Fields 14 to 16 are JSON arrays of ids. Empty cells are skipped, entries are stored
            // as strings, and duplicates are dropped, so ["a","a","b"] adds two entries.
            if (fields.Length > 14 && !string.IsNullOrEmpty(fields[14]))
            {
                ArrayList weaknessEquip = (ArrayList)MiniJSON.jsonDecode(fields[14]);
                if (weaknessEquip != null)
                {
                    for (int i = 0; i < weaknessEquip.Count; i++)
                    {
                        if (!npcInfo.m_weaknessEquip.Contains(weaknessEquip[i].ToString()))
                            npcInfo.m_weaknessEquip.Add(weaknessEquip[i].ToString());
                    }
                }
            }

            if (fields.Length > 15 && !string.IsNullOrEmpty(fields[15]))
            {
                ArrayList weaknessId = (ArrayList)MiniJSON.jsonDecode(fields[15]);
                if (weaknessId != null)
                {
                    for (int i = 0; i < weaknessId.Count; i++)
                    {
                        if (!npcInfo.m_weaknessRole.Contains(weaknessId[i].ToString()))
                            npcInfo.m_weaknessRole.Add(weaknessId[i].ToString());
                    }
                }
            }

            if (fields.Length > 16 && !string.IsNullOrEmpty(fields[16]))
            {
                ArrayList weaknessSkillid = (ArrayList)MiniJSON.jsonDecode(fields[16]);
                if (weaknessSkillid != null)
                {
                    for (int i = 0; i < weaknessSkillid.Count; i++)
                    {
                        if (!npcInfo.m_weaknessSkill.Contains(weaknessSkillid[i].ToString()))
                            npcInfo.m_weaknessSkill.Add(weaknessSkillid[i].ToString());
                    }
                }
            }

            // A later row with the same id replaces the earlier one instead of throwing on Add.
            if (m_npcTable.ContainsKey (npcInfo.m_id))
				m_npcTable [npcInfo.m_id] = npcInfo;
			else
				m_npcTable.Add (npcInfo.m_id, npcInfo);
		});
		// An empty table after parsing, for example when every row was rejected, reports an event
		// through CSTalkingData when it exists, logs a warning and sets s_IsDataError.
		if (m_npcTable.Count == 0)
		{				
			//TalkingData 回報
			if (CSTalkingData.s_instance != null)
				CSTalkingData.s_instance.OnEvent ("資料錯誤", "txt", "npc_info");
			Debug.LogWarning ("資料錯誤txt npc_info");
			s_IsDataError = true;
		}
	}
	
	//取得Network資訊
	public List<CSNetwork> GetNetworkList(bool order = false)
	{
		// With order set to true, this returns the list sorted by descending m_Order; with false,
		// it returns file order. As filled in this file, both lists hold the same CSNetwork
		// objects, and the list itself is returned rather than a copy.
		if (order)
			return m_NetworkOrder;
		else
			return m_Network;
	}
	//取得 Network
	public CSNetwork GetRecommendNetwork ()
	{
		// Picks the entry with the highest m_Order. Ties keep the earliest entry in file order
		// because the comparison is strict, so orders 3, 7, 7 select the first 7. An empty list
		// returns null.
		CSNetwork _Network = null;
		foreach (CSNetwork _Temp in m_Network)
		{
			if (_Network == null)
				_Network = _Temp;
			else if (_Temp.m_Order > _Network.m_Order)
				_Network = _Temp;
		}
		
		return _Network;
	}
	//取得最大順序
	public int GetMaxOrder ()
	{
		// Because Max starts at 0, an empty list, or one whose orders are all zero or negative,
		// returns 0.
		int Max = 0;
		foreach (CSNetwork _Temp in m_Network)
		{
			if (_Temp.m_Order > Max)
				Max = _Temp.m_Order;
		}
		return Max;
	}
	
	public CSNetwork GetNetworkInfoDataByID (int ID)
	{
		// Linear search that returns the first entry with a matching m_ID, or null when none
		// matches.
		foreach (CSNetwork _Network in m_Network)
		{
			if (_Network.m_ID == ID)
				return _Network;
		}
		return null;
	}
	
	/// <summary>
	/// Copies each entry once and adds that same copy to both m_Network and m_NetworkOrder, then
	/// empties the source list. The order list is appended in source order here and is not
	/// re-sorted by m_Order.
	/// </summary>
	private void CloneNetwork (List<CSNetwork> _Network)
	{
		foreach(CSNetwork _TempNetwork in _Network)
		{
			CSNetwork _CloneNetwork  = _TempNetwork.Copy ();
			m_Network.Add (_CloneNetwork);
			m_NetworkOrder.Add (_CloneNetwork);
		}
		_Network.Clear ();
	}
	
	//伺服器及控的資訊
	public void LoadNetworkInfoData ()
	{
		// Loading is skipped when servers are already present, so a second call, or a call after
		// CloneNetwork, keeps the existing lists.
		if (m_Network.Count > 0)
			return;
		
		string _fileName = CSSceneManager.s_instance.m_NetworkFileName;

		string text = LoadTextData (_fileName, "Setting", false);

		List<CSNetwork> tempNetwork = new List<CSNetwork> ();
		// Fields 0 to 6, 8 and 9 are read unconditionally. int.Parse throws on a non-numeric id,
		// order or version.
		ParseTextData (text, (string[] fields) => 
		               {
			CSNetwork network = new CSNetwork ();
			network.m_ID = int.Parse (fields [0]);
			network.m_Name = fields [1];
			network.m_Order = int.Parse (fields [2]);
			// Only the exact text "1" marks the entry as connectable; any other value gives false.
			network.m_Connection = fields [3] == "1";
			network.m_IP = fields [4];
			network.m_FileIP = fields [5];
		
			network.m_FileIP = CSCommonFunctionScript.CheckURL (network.m_FileIP);
		
			// Field 6 selects the resource source: "1" gives Server, "2" gives Zip, and any other
			// value gives Resource.
			if (fields [6] == "1")
				network.m_ResourcesDataType = CSSceneManager.ResourcesDataType.Server;
			else if (fields [6] == "2")
				network.m_ResourcesDataType = CSSceneManager.ResourcesDataType.Zip;
			else
				network.m_ResourcesDataType = CSSceneManager.ResourcesDataType.Resource;
		
		
			network.m_UrlNews = fields [8];
			network.m_Version = int.Parse (fields [9]);

			if (fields.Length > 10)
				network.m_FileUrl = fields [10];
			if (fields.Length > 11)
				network.m_IapCallback_Android = fields [11];
		
			if (fields.Length > 12)
				network.m_IapCallback_Ios = fields [12];
		
			if (fields.Length > 13)
				network.m_ZipFileName = fields [13];
		
			if (fields.Length > 14)
				network.m_ZipFileURL = fields [14];
		
			// CheckURL runs even when field 14 is absent, on whatever m_ZipFileURL already holds.
			network.m_ZipFileURL = CSCommonFunctionScript.CheckURL (network.m_ZipFileURL);

			if (fields.Length > 15)
				network.m_DDMUrl = fields [15];
		
			// Each row is added to m_Network in file order and also to tempNetwork, which the loop
			// below drains into m_NetworkOrder.
			m_Network.Add (network);
			tempNetwork.Add (network);
		});
        // Repeatedly removing the current maximum is a selection sort into descending m_Order, so
        // orders 2, 5, 1 end up as 5, 2, 1.
        while (tempNetwork.Count > 0)
            m_NetworkOrder.Add (GetNowMax (tempNetwork));
        // When no rows were parsed, the order list stays empty and a localized server-list error
        // is shown.
        if(m_NetworkOrder.Count == 0)
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Server List") + " Error !!\n" + Localization.Get("RestartGame"), 3);
	}
	
	private CSNetwork GetNowMax (List<CSNetwork> tempList)
	{
		// The fallback new CSNetwork is reached only for an empty list, which the caller's loop
		// never passes. The strict < keeps the first of equal orders, so ties leave in file order,
		// and Remove then drops that exact object.
		CSNetwork tempNetwork = tempList.Count > 0 ? tempList [0] : new CSNetwork ();
		for (int i=0; i < tempList.Count; i++)
		{
			if (tempNetwork.m_Order < tempList [i].m_Order)
				tempNetwork = tempList [i];
		}
		tempList.Remove (tempNetwork);
		return tempNetwork;
	}
	
	//pvp 獎勵資料
	private void LoadPVP_RewardData ()
	{
		string text = LoadTextData ("pvp_reward_info", string.Empty, true);
		ParseTextData (text, (string[] fields) => {
			// Each pvp_reward_info row gives an inclusive rank range and four coin amounts, all
			// read with GetIntData, plus an optional reward cell at field 5.
			CSPvpReward PvpItemData = new CSPvpReward()
			{m_RankMin = CSCommonFunctionScript.GetIntData(fields, 0, string.Empty),
				m_RankMax = CSCommonFunctionScript.GetIntData(fields, 1, string.Empty),
				m_Coin_General = CSCommonFunctionScript.GetIntData(fields, 2, string.Empty),
				m_Coin_Virtual = CSCommonFunctionScript.GetIntData(fields, 3, string.Empty),
				m_Coin_PVP = CSCommonFunctionScript.GetIntData(fields, 4, string.Empty),
				m_ItemData = new List<RewardInfo>()
			};

			// Field 5 must be a JSON object whose keys are reward ids and whose values are objects
			// with an amount. For example, {"A":{"amount":3}} adds one RewardInfo for id A with
			// amount 3. Hashtable enumeration decides the order of m_ItemData.
			if (fields[5] != string.Empty)
			{
				IDictionaryEnumerator rewardEnumerator = ((Hashtable)MiniJSON.jsonDecode (fields[5])).GetEnumerator ();
				while (rewardEnumerator.MoveNext ())
				{
					Hashtable reward = rewardEnumerator.Value as Hashtable;

					PvpItemData.m_ItemData.Add (
						NewRewardInfo(rewardEnumerator.Key.ToString (), int.Parse (reward["amount"].ToString ()), string.Empty, 0));
				}
			}

			// Rows are kept in file order, which decides which range wins in GetPvpRewardByRank
			// when ranges overlap.
			m_PvpRewardData.Add(PvpItemData);
			
		}); 
	}
	
	//取得 pvp 獎勵
	public CSPvpReward GetPvpRewardByRank (int Rank)
	{
		// Returns the first row whose range contains Rank, with both bounds inclusive. With rows
		// 1–10 and 10–20, rank 10 matches the first row. A rank outside every range returns null.
		foreach (var _TempPvpReward in m_PvpRewardData)
		{
			if (Rank >= _TempPvpReward.m_RankMin && Rank <= _TempPvpReward.m_RankMax)
			{
				return _TempPvpReward;
			}
		}
		return null;
	}
	
	//Role
    public RoleTable GetRoleTable()
    {
        return m_roleTable;
    }

    public int GetRoleCount()
    {
        // Counts the table of the CSDatabase.instance singleton rather than this object.
        return instance.GetRoleTable().Count;
    }

    public RoleInfo GetRandomRole()
    {
        RoleTable roleList = GetRoleTable();

        if (roleList != null)
        {
            // Random.Range with int arguments excludes the maximum, giving an index from 0 to
            // Count-1. The loop then walks the dictionary's enumeration order to that position,
            // and an empty table returns null.
            int randomIndex = UnityEngine.Random.Range(0, roleList.Count);
            int i = 0;
            foreach (KeyValuePair<string, RoleInfo> pair in roleList)
            {
                if (randomIndex == i)
                    return pair.Value;
                i++;
            }
        }

        return null;
    }

    public RoleInfo GetOpenRandomRole()
    {
        RoleTable roleList = GetRoleTable();

		// Only roles whose m_unlockLevel is not -1 enter the pool, re-keyed by m_id. If none
		// qualify, the pool is empty and null is returned.
		RoleTable openRoles = new RoleTable ();
		foreach (KeyValuePair<string, RoleInfo> pair in roleList) {
			if (pair.Value.m_unlockLevel != -1) {
				openRoles.Add (pair.Value.m_id, pair.Value);
			}
		}


		if (openRoles != null)
        {
			// Same positional pick as GetRandomRole, applied to the filtered pool.
			int randomIndex = UnityEngine.Random.Range(0, openRoles.Count);
            int i = 0;
			foreach (KeyValuePair<string, RoleInfo> pair in openRoles)
            {
                if (randomIndex == i)
                    return pair.Value;
                i++;
            }
        }

        return null;
    }

    public RoleInfo GetRoleInfoById(string id)
    {
        // A null or empty id returns null without touching the table.
        if (!string.IsNullOrEmpty(id) && m_roleTable.ContainsKey(id))
            return m_roleTable[id];

        return null;
    }
	
	public CSDatabase.RoleInfo GetGiveSkillRole(string skillid)
	{
		// Returns the first role, in table order, that lists skillid as either of its two free
		// skills. Returns null when none does or when skillid is empty.
		if(string.IsNullOrEmpty(skillid))
			return null;
		
		CSDatabase.RoleTable roleTable = GetRoleTable ();
		
		if(roleTable != null)
		{
			foreach( KeyValuePair<string, CSDatabase.RoleInfo> pair in roleTable)
			{
				
				if( pair.Value.m_GiveFreeSkill1.Equals(skillid) || pair.Value.m_GiveFreeSkill2.Equals(skillid))
				{
					return pair.Value;
				}
			}
		}
		
		return null;
	}
	
	public string GetGivePassiveSkillLv(string skillid)
	{
		if(string.IsNullOrEmpty(skillid))
			return null;
		
		// Looks for skillid among the passive skills of the current player's role, using
		// CSDataCenter.m_PKRoleInfo.RoleID. It returns the stored level as a string, so 5 becomes
		// "5", and null when the role or the skill is not found.
		CSDatabase.RoleInfo roleinfo = GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID);
		if(roleinfo != null)
		{
			foreach( KeyValuePair<string, int> pair in roleinfo.m_passiveSkills)
			{
				if( pair.Key.Equals(skillid))
				{
					string lv = pair.Value.ToString();
					return lv;
				}
			}
		}
		
		return null;
	}
	
	public void CalculatePassiveSkillLv()
	{
		// Sets skilllv to 1 for each passive skill whose level, as stored in the player's role, is
		// at most the player's LV, and to 0 otherwise. With a stored level of 5, LV 7 gives 1 and
		// LV 4 gives 0. Passive skills the role does not list keep their previous skilllv.
		CSDatabase.SkillTable skillTable = GetSkillTable ();
		
		if (skillTable == null)
			return;
		
		foreach (KeyValuePair<string, CSDatabase.SkillInfo> pair in skillTable) 
		{	
			if (pair.Value.m_SkillType == CSDatabase.SkillType.Passive) 
			{
				// The player's role is looked up again for every passive skill, so the role table
				// and CSDataCenter.m_PKRoleInfo must be set before this runs.
				foreach( KeyValuePair<string, int> pairPassive in GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID).m_passiveSkills)
				{
					if( pair.Value.m_id.Equals(pairPassive.Key.ToString()))
					{
						if(int.Parse(pairPassive.Value.ToString()) <= CSDataCenter.m_PKRoleInfo.LV)
							pair.Value.skilllv = 1;
						else
							pair.Value.skilllv = 0;
					}
				}
			}
		}
	}
	
    public void LoadRoleInfoData()
	{
		string text = LoadTextData ("role_info", string.Empty, true);
		ParseTextData (text, (string[] fields) => {

			// Rows need at least seven fields because fields 0 to 6 are read unconditionally;
			// fields 7 and up are optional.
			if ( fields.Length < 7 ){
				Debug.Log("There are not enough fields in role_info");
				return;
			}
			
			RoleInfo roleInfo = new RoleInfo ();

			roleInfo.m_id = fields[0];
			roleInfo.m_name = CSLocalization.Get(fields[1]);
			// The sound id defaults to the role id; field 10 sets m_soundPack, not this member.
			roleInfo.m_sound = roleInfo.m_id;

			// Field 2 holds base stats parsed as integers and field 3 holds growth rates parsed as
			// floats. Both are JSON objects using keys "1" to "8", and a missing key keeps the
			// earlier value.
			Hashtable htPk = (Hashtable)MiniJSON.jsonDecode (fields [2]);
			string key = "1";

			if (htPk.ContainsKey (key))
				roleInfo.m_baseJab = int.Parse (htPk [key].ToString ());
			
			key = "2";
			if (htPk.ContainsKey (key))
				roleInfo.m_baseHook = int.Parse (htPk [key].ToString ());
			
			key = "3";
			if (htPk.ContainsKey (key))
				roleInfo.m_baseUppercut = int.Parse (htPk [key].ToString ());
			
			key = "4";
			if (htPk.ContainsKey (key))
				roleInfo.m_baseSpirit = int.Parse (htPk [key].ToString ());
			
			key = "5";
			if (htPk.ContainsKey (key))
				roleInfo.m_baseVigor = int.Parse (htPk [key].ToString ());

			key = "6";
			if (htPk.ContainsKey (key))
				roleInfo.m_baseDefenseJab = int.Parse (htPk [key].ToString ());

			key = "7";
			if (htPk.ContainsKey (key))
				roleInfo.m_baseDefenseHook = int.Parse (htPk [key].ToString ());

			key = "8";
			if (htPk.ContainsKey (key))
				roleInfo.m_baseDefenseUpper = int.Parse (htPk [key].ToString ());

			htPk = (Hashtable)MiniJSON.jsonDecode (fields [3]);
			key = "1";
			if (htPk.ContainsKey (key))
				roleInfo.m_grownJab = float.Parse (htPk [key].ToString ());
			
			key = "2";
			if (htPk.ContainsKey (key))
				roleInfo.m_grownHook = float.Parse (htPk [key].ToString ());
			
			key = "3";
			if (htPk.ContainsKey (key))
				roleInfo.m_grownUppercut = float.Parse (htPk [key].ToString ());
			
			key = "4";
			if (htPk.ContainsKey (key))
				roleInfo.m_grownSpirit = float.Parse (htPk [key].ToString ());
			
			key = "5";
			if (htPk.ContainsKey (key))
				roleInfo.m_grownVigor = float.Parse (htPk [key].ToString ());
			
			key = "6";
			if (htPk.ContainsKey (key))
				roleInfo.m_grownDefendJab = float.Parse (htPk [key].ToString ());
			
			key = "7";
			if (htPk.ContainsKey (key))
				roleInfo.m_grownDefendHook = float.Parse (htPk [key].ToString ());
			
			key = "8";
			if (htPk.ContainsKey (key))
				roleInfo.m_grownDefendUppercut = float.Parse (htPk [key].ToString ());

			// An unlock level of -1 is the value GetOpenRandomRole excludes from its pool.
			roleInfo.m_unlockLevel = int.Parse (fields[4]);
			roleInfo.m_price = int.Parse (fields[5]);

			// Field 6 is a JSON array read at indexes 0 to 5. Each non-null entry is written both
			// to its named default member and to the same position in m_defaultEquip, so the two
			// always match.
			ArrayList defaultItem = (ArrayList)MiniJSON.jsonDecode (fields[6]);
			if (defaultItem[0] != null)
			{
				roleInfo.m_defaultHair = roleInfo.m_defaultEquip[0] = defaultItem[0].ToString();
			}
            if (defaultItem[1] != null)
			{
				roleInfo.m_defaultBikini = roleInfo.m_defaultEquip[1] = defaultItem[1].ToString();
			}
            if (defaultItem[2] != null)
			{
				roleInfo.m_defaultGloves = roleInfo.m_defaultEquip[2] = defaultItem[2].ToString();
			}
            if (defaultItem[3] != null)
			{
				roleInfo.m_defaultWaist = roleInfo.m_defaultEquip[3] = defaultItem[3].ToString();
			}
            if (defaultItem[4] != null)
			{
				roleInfo.m_defaultShoes = roleInfo.m_defaultEquip[4] = defaultItem[4].ToString();
			}
            if (defaultItem[5] != null)
			{
				roleInfo.m_defaultAccessory = roleInfo.m_defaultEquip[5] = defaultItem[5].ToString();
			}

            if (fields.Length > 7)
                roleInfo.m_defaultFace = fields[7];
            if (fields.Length > 8)
                roleInfo.m_defaultSkin = fields[8];
            if (fields.Length > 9)
                roleInfo.m_defaultBreast = fields[9];
			
			if(fields.Length > 10)
				roleInfo.m_soundPack = fields [10];
			
			//原始免費技能
			if(fields.Length > 11)
				roleInfo.m_GiveFreeSkill1 = fields [11];
			
			if(fields.Length > 12)
				roleInfo.m_GiveFreeSkill2 = fields [12];
			
			//角色介紹資訊
			
			if(fields.Length > 13)
				roleInfo.m_Age = fields [13];
			
			if(fields.Length > 14)
				roleInfo.m_Birth = fields [14];
			
			if(fields.Length > 15)
				roleInfo.m_Blood = fields [15];
			
			if(fields.Length > 16)
				roleInfo.m_Height = fields [16];
			
			if(fields.Length > 17)
				roleInfo.m_Sizes = fields [17];
			
			if(fields.Length > 18)
				roleInfo.m_Type = fields [18];
			
			if(fields.Length > 19)
				roleInfo.m_Individuality = fields [19];
			
			
			
			// Field 21, when present, is a JSON object mapping each passive skill id to the level
			// used by GetGivePassiveSkillLv and CalculatePassiveSkillLv.
			if( fields.Length > 21 )
			{
				Hashtable checkHashtable	 = (Hashtable)MiniJSON.jsonDecode(fields[21]);
				foreach (DictionaryEntry child in checkHashtable)
				{
					string checkid	= child.Key.ToString();
					int checkIsPoll	= int.Parse(child.Value.ToString());
					
					roleInfo.m_passiveSkills.Add(checkid,checkIsPoll);
				}
			}
			
			// A later row with the same id replaces the earlier role.
			if(m_roleTable.ContainsKey(roleInfo.m_id))
			   m_roleTable[roleInfo.m_id] = roleInfo;
			else
				m_roleTable.Add(roleInfo.m_id, roleInfo);
			
			});

	}
	
	//角色互動－資料
	private void LoadRoleInteractiveData ()
	{
		string text = LoadTextData ("role_interactive_info", string.Empty, true);
		// _Index numbers the rows in parse order and is captured by the callback.
		int _Index = 0;
		// _RoleCount comes from the loaded role table, so LoadRoleInfoData must run first; with no
		// roles, mode-1 rows get no per-role data.
		int _RoleCount = CSDatabase.instance.GetRoleCount ();
		ParseTextData (text, (string[] fields) => {
			CSRoleInteractive interactive = new CSRoleInteractive ()
			{m_Index = _Index,
				m_RoleLoc = (CSRoleInteractiveLoc)CSCommonFunctionScript.GetIntData (fields, 0, string.Empty),
				m_Type = (CSRoleInteractiveType)CSCommonFunctionScript.GetIntData (fields, 1, string.Empty),
				m_Params_1 = CSCommonFunctionScript.GetIntData (fields, 2, string.Empty),
				m_Params_2 = CSCommonFunctionScript.GetIntData (fields, 3, string.Empty),
				m_Priority = CSCommonFunctionScript.GetIntData (fields, 4, string.Empty),
				
				m_Text_1 = CSCommonFunctionScript.GetStringData (fields, 7),
				m_Text_2 = CSCommonFunctionScript.GetStringData (fields, 8),
			};
			int TempInt = 0;
			// The layout is detected once, from the first row: an integer in field 5 selects the
			// column layout (mode 1), and anything else selects the JSON layout (mode 2). The
			// static flag is set only while it is 0, so every later row, and later calls, reuse
			// that choice.
			if (s_ParseRoleInteractiveMode == 0)
			{
				if (int.TryParse (fields[5].ToString(), out TempInt))
					s_ParseRoleInteractiveMode = 1;
				else
					s_ParseRoleInteractiveMode = 2;
			}
			if (s_ParseRoleInteractiveMode == 1)
			{
				// In mode 1, the same animation and face indexes go to every role, with role ids
				// generated as 1100001, 1100002 and onward, one per role in the table. Talk text
				// takes one column per role starting at 9, and the next two columns hold the level
				// range. With three roles, talk is in columns 9 to 11, RoleLvMin in 12 and
				// RoleLvMax in 13.
				int AnimationIndex = CSCommonFunctionScript.GetIntData (fields, 5, string.Empty);
				int FaceIndex = CSCommonFunctionScript.GetIntData (fields, 6, string.Empty);
				int CellIndex = 9;
				for (int i = 0; i < _RoleCount; i++)
				{
					int _TempInt = 1100001 + i;
					string RoleId = _TempInt.ToString ();
					interactive.m_Animation.Add (RoleId, AnimationIndex);
					interactive.m_Face.Add (RoleId, FaceIndex);
					interactive.m_TalkData.Add (RoleId, CSCommonFunctionScript.GetStringData (fields, CellIndex));
					CellIndex ++;
				}
				if (fields.Length > CellIndex)
					interactive.m_RoleLvMin = CSCommonFunctionScript.GetIntData (fields, CellIndex, string.Empty);
				CellIndex ++;
				if (fields.Length > CellIndex)
					interactive.m_RoleLvMax = CSCommonFunctionScript.GetIntData (fields, CellIndex, string.Empty);
			}
			else if (s_ParseRoleInteractiveMode == 2)
			{
				// In mode 2, fields 5, 6 and 9 are JSON objects keyed by role id that give the
				// animation, face and talk text, so only the roles listed there get entries. The
				// level-range columns are not read in this mode.
				IDictionaryEnumerator roleinfoEnumerator = ((Hashtable)MiniJSON.jsonDecode (fields [5])).GetEnumerator ();
				while (roleinfoEnumerator.MoveNext ())
					interactive.m_Animation.Add (roleinfoEnumerator.Key.ToString (), int.Parse (roleinfoEnumerator.Value.ToString ()));
				
				roleinfoEnumerator = ((Hashtable)MiniJSON.jsonDecode (fields [6])).GetEnumerator ();
				while (roleinfoEnumerator.MoveNext ())
					interactive.m_Face.Add (roleinfoEnumerator.Key.ToString (), int.Parse (roleinfoEnumerator.Value.ToString ()));

				roleinfoEnumerator = ((Hashtable)MiniJSON.jsonDecode (fields [9])).GetEnumerator ();
				while (roleinfoEnumerator.MoveNext ())
					interactive.m_TalkData.Add (roleinfoEnumerator.Key.ToString (), roleinfoEnumerator.Value.ToString ());
			}

			// Entries are grouped by m_Type and keep file order within each group.
			if (!m_RoleInteractive.ContainsKey (interactive.m_Type))
				m_RoleInteractive.Add (interactive.m_Type, new List<CSRoleInteractive> ());
			m_RoleInteractive [interactive.m_Type].Add (interactive);

			_Index ++;
		});

		//單一增加互動
		CSRoleInteractive interactiveRoIdle = new CSRoleInteractive ();

		// One more RotateRole entry is appended after all file rows and takes the next index. It
		// gives every generated role id animation 1, face 4 and the same talk text, with ## turned
		// into a line break.
		interactiveRoIdle.m_Index = _Index;
		interactiveRoIdle.m_RoleLoc = CSRoleInteractiveLoc.HallRoad;
		interactiveRoIdle.m_Type = CSRoleInteractiveType.RotateRole;
		interactiveRoIdle.m_Params_1 = 99;
		interactiveRoIdle.m_Params_2 = 0;
		interactiveRoIdle.m_Priority = 89;
		interactiveRoIdle.m_Text_1 = "互動類";
		interactiveRoIdle.m_Text_2 = "旋轉角色";

		for (int i = 0; i < _RoleCount; i++)
		{
			string strRoleIndex = (1100001 + i).ToString();
			interactiveRoIdle.m_Animation.Add (strRoleIndex, 1);
			interactiveRoIdle.m_Face.Add (strRoleIndex, 4);
			interactiveRoIdle.m_TalkData.Add (strRoleIndex, "轉轉轉之我愛##[86AD53]  C[CC0887]H[05A6B3]I[5C1E89]L[EA2695]D[F8B044]H[0266B4]O[3EBA7E]O[953294]D[-]\t".Replace("##","\n"));
		}

		if (!m_RoleInteractive.ContainsKey (interactiveRoIdle.m_Type))
			m_RoleInteractive.Add (interactiveRoIdle.m_Type, new List<CSRoleInteractive> ());
		m_RoleInteractive [interactiveRoIdle.m_Type].Add (interactiveRoIdle);
	}
	
	//取得互動角色資料 - 1個參數
	public List<CSRoleInteractive> GetRoleInteractiveDataByType (CSRoleInteractiveType Type)
	{
		// Returns the stored list itself, so a caller's changes alter the database; a type with no
		// entries gives null.
		if (!m_RoleInteractive.ContainsKey (Type))
			return null;
		
		return m_RoleInteractive[Type];

	}

	//取得互動角色資料 - 2個參數
	public List<CSRoleInteractive> GetRoleInteractiveDataByType (CSRoleInteractiveType Type, int Params_1, int Params_2 = -1)
	{
		// Keeps entries whose m_Params_1 matches. When Params_2 is -1, no other check applies.
		// Otherwise m_Params_2 must match and the player's LV must lie within m_RoleLvMin to
		// m_RoleLvMax inclusive, so LV 5 passes a 1–10 range but not 6–10. Returns a new list,
		// possibly empty, or null for an unknown type.
		if (!m_RoleInteractive.ContainsKey (Type))
			return null;
		
		List<CSRoleInteractive> _TempData	= m_RoleInteractive [Type];
		List<CSRoleInteractive> _Data		= new List<CSRoleInteractive> ();
		
		foreach (CSRoleInteractive _TempInteractive in _TempData)
		{
			if (_TempInteractive.m_Params_1 == Params_1)
			{
				//NPC只給1個參數
				if (Params_2 == -1)
				{
					_Data.Add (_TempInteractive);
				}
				//角色就會給2個參數
				else
				{
					if (_TempInteractive.m_Params_2 == Params_2 && CSDataCenter.m_PKRoleInfo.LV >= _TempInteractive.m_RoleLvMin && CSDataCenter.m_PKRoleInfo.LV <= _TempInteractive.m_RoleLvMax)
						_Data.Add (_TempInteractive);
				}
			}
		}

		return _Data;
	}
	
	//設置ItemData
	public void SetItemData (string id, int amount)
	{
		// Zero amounts and empty ids change nothing. The id is tried as an item, then a fragment,
		// then inventory equipment, then a logistics entry, and only the first match is updated;
		// an unknown id is ignored.
		if (amount == 0 || string.IsNullOrEmpty (id))
			return;
		
		ItemInfo item = CSDatabase.instance.GetItemInfoById (id);
		if (item != null)
		{
			// Item amounts are clamped at zero, so 3 plus -5 leaves 0. Fragments below add without
			// clamping.
			item.Amount += amount;
			
			//Amount can not < 0
			if (item.Amount < 0)
				item.Amount = 0;
			
			return;
		}
		
		FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById (id);
		if (fragment != null)
		{
			fragment.Amount += amount;
			return;
		}
		
		InventoryInfo owned = CSDatabase.instance.GetInventoryInfoById (id);
		if (owned != null)
		{
			// Equipment ignores amount: one piece is added whatever value was passed, built from
			// the template's initial level and quality, its prop and slot, and its buff data.
			CSRespondData.Equip newEquip = new CSRespondData.Equip ();
			newEquip.id = owned.m_id;
			newEquip.lv = owned.m_initLv;
			newEquip.prop = owned.m_prop;
			newEquip.quality = owned.m_initQuality;
			newEquip.slot = owned.Slot;
			
			newEquip.buffProperty = owned.m_BuffProperty;
			newEquip.buffSlot = owned.m_BuffSlot;
			
			CSDatabase.instance.SetInventoryOwn (newEquip, true);
			return;
		}
		
		LogisticsInfo fromLogistics = CSDatabase.instance.GetLogisticsInfoById (id);
		if (fromLogistics != null)
		{
			CSRespondData.Equip newEquip = new CSRespondData.Equip ();
			newEquip.id = fromLogistics.m_id;
			newEquip.lv = fromLogistics.m_initLv;
			newEquip.prop = fromLogistics.m_prop;
			newEquip.quality = fromLogistics.m_initQuality;
			newEquip.slot = fromLogistics.Slot;
			
			newEquip.buffProperty = fromLogistics.m_BuffProperty;
			newEquip.buffSlot = fromLogistics.m_BuffSlot;
			
			CSDatabase.instance.SetLogisticsOwn (newEquip);
			return;
		}
	}
	
	public void SetCoinData (string id, int amount, string note)
	{
		// Adds amount to the matching wallet counter without clamping. Only vcoin is also
		// reported, together with note, and an unrecognized id changes nothing.
		switch (id)
		{
		case "vcoin":
			if (CSTalkingData.s_instance != null)
				CSTalkingData.s_instance.OnReward (note, amount);
			
			CSDataCenter.m_PKHallRoad.Coin_Virtual += amount;
			break;
		case "gcoin":
			CSDataCenter.m_PKHallRoad.Coin_General += amount;
			break;
		case "ecoin":
			CSDataCenter.m_PKHallRoad.Coin_Elite += amount;
			break;
		case "pcoin":
			CSDataCenter.m_PKHallRoad.Coin_PVP += amount;
			break;
		}
	}
	
	public int GetItemAmount (string id)
	{
		// Coin ids read the wallet, and any other id is looked up as an item; fragments, equipment
		// and unknown ids give 0.
		switch (id)
		{
		case "vcoin":
			return CSDataCenter.m_PKHallRoad.Coin_Virtual;
		case "gcoin":
			return CSDataCenter.m_PKHallRoad.Coin_General;
		case "ecoin":
			return CSDataCenter.m_PKHallRoad.Coin_Elite;
		case "pcoin":
			return CSDataCenter.m_PKHallRoad.Coin_PVP;
		default:
			ItemInfo item = CSDatabase.instance.GetItemInfoById (id);
			if (item != null)
				return item.Amount;
			break;
		}
		
		return 0;
	}
	
	void Init()
	{
		// Loads skill_description with the "Local" argument. Each row of at least two fields gives
		// an index, a localized content text and an icon, and a repeated index replaces the
		// earlier entry.
		string text = LoadTextData ("skill_description", "Local", true);
		
		
		ParseTextData (text, (string[] fields) => {
			
			if ( fields.Length < 2 ){
				Debug.Log("There are not enough fields in skill_description");
				return;
			}
			
			CSDatabase.SkillEffectType effectType = new CSDatabase.SkillEffectType ()
			{m_index = CSCommonFunctionScript.GetIntData (fields, 0, string.Empty), 
				m_Content = CSLocalization.Get( CSCommonFunctionScript.GetStringData (fields, 1) ), 
				m_Icon = CSCommonFunctionScript.GetStringData (fields, 2)
			};
			
			
			if ( m_effectDescription.ContainsKey( effectType.m_index ) )
				m_effectDescription[effectType.m_index] = effectType;
			else
				m_effectDescription.Add( effectType.m_index, effectType);
			
		});
	}
}
