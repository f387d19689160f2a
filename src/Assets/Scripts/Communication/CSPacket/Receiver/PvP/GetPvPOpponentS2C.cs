/*
 * Builds PvpOpponent objects from a reply whose LIST holds one positional array per opponent and
 * raises onRespond with them and the result code. Each opponent's equipment, skill and logistics
 * slots are first filled with placeholders, then overwritten from the data. For the equipment and
 * logistics slots, the item's type, looked up in CSDatabase, decides which slot it fills.
 * ParseEquip, ParsePvpLogistic and ParseSkill share the same shape: a null table gives a
 * placeholder with id "0", while a real table is read key by key. Fields past index 16 are
 * optional, so shorter arrays still parse.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static CSRespondData;

public class GetPvPOpponentS2C : CSCommunication.Receiver
{
	/// <summary>
	/// Carries a typed List of PvpOpponent; null only when RES is missing.
	/// </summary>
	static public event Action<int, List<PvpOpponent>> onRespond;
    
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
		int NetResult = int.Parse(param[key].ToString());
		
		List<PvpOpponent> opponentList = new List<PvpOpponent>();
		
		key = CSSharedData.LIST;
		// Unlike the other lists, a missing LIST returns at once, but still with the real result
		// code and an empty list.
		if (!param.ContainsKey(key))
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			
			if (onRespond != null)
				onRespond(NetResult, opponentList);
			return;
		}
		
		{
			// Layout by index: 0 rank, 1 npc, 2 win, 3 lose, 4 auid, 5 name, 6 role id, 7 role
			// level, 8 attribute table, 9 to 14 equipment, 15 and 16 skills, then optional 17 ai
			// type, 18 to 22 logistics and 23 passive skill.
			foreach(ArrayList dataList in param[key] as ArrayList)
			{
				PvpOpponent opponent = new PvpOpponent();
				opponent.rank = int.Parse(dataList[0].ToString());
				opponent.npc = int.Parse(dataList[1].ToString());
				opponent.win = int.Parse(dataList[2].ToString());
				opponent.lose = int.Parse(dataList[3].ToString());
				opponent.auid = dataList[4].ToString();
				opponent.playername = dataList[5].ToString();
				opponent.roleId = int.Parse(dataList[6].ToString());
				opponent.roleLv = int.Parse(dataList[7].ToString());
				// Attributes are copied from a Hashtable, so keys arrive unique and Add cannot
				// meet a duplicate from this source.
				foreach (DictionaryEntry entry in (Hashtable)dataList[8])
				{
					opponent.attribute.Add(entry.Key.ToString(), int.Parse(entry.Value.ToString()));
				}

				// Placeholders come first so any slot the data leaves empty or never fills still
				// holds an equip with id "0" rather than null.
				opponent.equipHair = ParseEquip(null, null);
				opponent.equipBikini = ParseEquip(null, null);
				opponent.equipGloves = ParseEquip(null, null);
				opponent.equipWaist = ParseEquip(null, null);
				opponent.equipShoes = ParseEquip(null, null);
				opponent.equipAccessory = ParseEquip(null, null);
				// The six positions are not tied to slots; an item at index 9 that the database
				// calls Shoes lands in equipShoes. If two items share a type, the later index
				// wins, and an item of another type fills no slot.
				for (int i = 9; i <= 14; i++)
				{
					PvpEquip equip = null;

					// A slot with no item is sent as an empty string rather than a table, which is
					// why the string form is tested before casting.
					if (dataList[i].ToString() != string.Empty)
					{
						// ParseEquip also appends the raw table to opponent.equip, so that list
						// gains one entry per non-empty position, even when the switch assigns no
						// slot.
						equip = ParseEquip((Hashtable)dataList[i], opponent.equip);

						switch (CSDatabase.instance.GetInventoryTypeById(equip.id))
						{
						case CSDatabase.InventoryType.Hair:
							opponent.equipHair = equip;
							break;
						case CSDatabase.InventoryType.Bikini:
							opponent.equipBikini = equip;
							break;
						case CSDatabase.InventoryType.Gloves:
							opponent.equipGloves = equip;
							break;
						case CSDatabase.InventoryType.Waist:
							opponent.equipWaist = equip;
							break;
						case CSDatabase.InventoryType.Shoes:
							opponent.equipShoes = equip;
							break;
						case CSDatabase.InventoryType.Accessory:
							opponent.equipAccessory = equip;
							break;
						default:
							break;
						}
					}
				}

				if (dataList[15].ToString() != string.Empty)
				{
					opponent.skill1 = ParseSkill((Hashtable)dataList[15]);
				}
				else
				{
					// A missing skill becomes id "0" with four zero strengthen values.
					opponent.skill1 = ParseSkill(null);
				}
				if (dataList[16].ToString() != string.Empty)
				{
					opponent.skill2 = ParseSkill((Hashtable)dataList[16]);
				}
				else
				{
					opponent.skill2 = ParseSkill(null);
				}
				// Count above 17 means index 17 exists; older or shorter arrays leave ai_type
				// unset.
				if (dataList.Count > 17)
				{
					opponent.ai_type = dataList[17].ToString();
				}

				opponent.logisticTrainer = ParsePvpLogistic(null);
				opponent.logisticProtectionStaff = ParsePvpLogistic(null);
				opponent.logisticCheerleading = ParsePvpLogistic(null);
				opponent.logisticMouthguard = ParsePvpLogistic(null);
				opponent.logisticFoldingStool = ParsePvpLogistic(null);
				
				// Logistics are read only when all five positions 18 to 22 are present; otherwise
				// the five placeholders stay.
				if (dataList.Count > 22)
				{
					for (int i = 18; i <= 22; i++)
					{
						PvpLogistic pvpLogistic = null;
						
						if (dataList[i].ToString() != string.Empty)
						{
							pvpLogistic = ParsePvpLogistic((Hashtable)dataList[i]);
							
							switch (CSDatabase.instance.GetLogisticsTypeById(pvpLogistic.id))
							{
							case CSDatabase.LogisticsType.Trainer:
								opponent.logisticTrainer = pvpLogistic;
								break;
							case CSDatabase.LogisticsType.ProtectionStaff:
								opponent.logisticProtectionStaff = pvpLogistic;
								break;
							case CSDatabase.LogisticsType.Cheerleading:
								opponent.logisticCheerleading = pvpLogistic;
								break;
							case CSDatabase.LogisticsType.Mouthguard:
								opponent.logisticMouthguard = pvpLogistic;
								break;
							case CSDatabase.LogisticsType.FoldingStool:
								opponent.logisticFoldingStool = pvpLogistic;
								break;
							default:
								break;
							}
						}
					}
				}
				// Index 23 is only read when the array reaches it, so a 23-entry array has no
				// passive skill.
				if (dataList.Count > 23)
				{
					opponent.passive_skill = dataList[23].ToString();
				}

				opponentList.Add(opponent);
			}
		}

		if (onRespond != null)
			onRespond(NetResult, opponentList);
	}
	
	/// <summary>
	/// Returns a filled PvpEquip or, for null, a placeholder with id "0", level 0 and quality 0.
	/// id, lv and quality are required keys; slot, prop, buff and buff_item are optional. When ht
	/// is not null, equip must not be null because the table is added to it.
	/// </summary>
	private PvpEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
	{
		PvpEquip ret = new PvpEquip();
		if (ht != null)
		{
			ret.id = ht["id"].ToString();
			ret.lv = int.Parse(ht["lv"].ToString());
			ret.quality = int.Parse(ht["quality"].ToString());
			if (ht.ContainsKey("slot"))
			{
				foreach (var slot in ht["slot"] as ArrayList)
				{
					ret.slot.Add(slot.ToString());
				}
			}
			if (ht.ContainsKey("prop"))
			{
				foreach (DictionaryEntry pair in ht["prop"] as Hashtable)
				{
					ret.prop.Add(pair.Key.ToString(), float.Parse(pair.Value.ToString()));
				}
			}
			{
				string key = "buff";
				// A buff value of empty string is treated as no buffs.
				if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
				{
					foreach (DictionaryEntry pair in ht[key] as Hashtable)
					{
						int result = -1;
						// A non-numeric code makes TryParse set result to 0, which matches no
						// case, so that buff is skipped; codes 9, 10 and 14 to 20 are ignored too.
						int.TryParse(pair.Key.ToString(), out result);
						switch(result)
						{
						case 1:
							// A value that fails to parse writes 0 into the field, as TryParse
							// sets its out argument on failure.
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Jab);
							break;
						case 2:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Hook);
							break;
						case 3:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Upper);
							break;
						case 4:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Spirit);
							break;
						case 5:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Vigor);
							break;
						case 6:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Defense_Jab);
							break;
						case 7:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Defense_Hook);
							break;
						case 8:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Defense_Upper);
							break;
						case 11:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Speed_Jab);
							break;
						case 12:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Speed_Hook);
							break;
						case 13:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Speed_Upper);
							break;
						case 21:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.CritLV);
							break;
						case 22:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.BloodReply);
							break;
						case 23:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.CritDamage);
							break;
						case 24:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.BloodAddition);
							break;
						}
					}
				}
			}
			{
				string key = "buff_item";
				if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
				{
					foreach (var buff_item in ht[key] as ArrayList)
					{
						ret.buffSlot.Add(buff_item.ToString());
					}
				}
			}
			// Recorded only for real items; the null branch leaves the list untouched.
			equip.Add(ht);
		}
		else
		{
			ret.id = "0";
			ret.lv = 0;
			ret.quality = 0;
		}
		return ret;
	}

	/// <summary>
	/// Same reading rules as ParseEquip, with the same buff codes, but it keeps no list of raw
	/// tables, so it takes only the table.
	/// </summary>
	private PvpLogistic ParsePvpLogistic(Hashtable ht)
	{
		PvpLogistic ret = new PvpLogistic();
		if (ht != null)
		{
			ret.id = ht["id"].ToString();
			ret.lv = int.Parse(ht["lv"].ToString());
			ret.quality = int.Parse(ht["quality"].ToString());
			if (ht.ContainsKey("slot"))
			{
				foreach (var slot in ht["slot"] as ArrayList)
				{
					ret.slot.Add(slot.ToString());
				}
			}
			if (ht.ContainsKey("prop"))
			{
				foreach (DictionaryEntry pair in ht["prop"] as Hashtable)
				{
					ret.prop.Add(pair.Key.ToString(), float.Parse(pair.Value.ToString()));
				}
			}
			{
				string key = "buff";
				if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
				{
					foreach (DictionaryEntry pair in ht[key] as Hashtable)
					{
						int result = -1;
						int.TryParse(pair.Key.ToString(), out result);
						switch(result)
						{
						case 1:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Jab);
							break;
						case 2:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Hook);
							break;
						case 3:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Upper);
							break;
						case 4:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Spirit);
							break;
						case 5:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Vigor);
							break;
						case 6:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Defense_Jab);
							break;
						case 7:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Defense_Hook);
							break;
						case 8:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Defense_Upper);
							break;
						case 11:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Speed_Jab);
							break;
						case 12:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Speed_Hook);
							break;
						case 13:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.Speed_Upper);
							break;
						case 21:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.CritLV);
							break;
						case 22:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.BloodReply);
							break;
						case 23:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.CritDamage);
							break;
						case 24:
							float.TryParse(pair.Value.ToString(), out ret.buffProperty.BloodAddition);
							break;
						}
					}
				}
			}
			{
				string key = "buff_item";
				if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
				{
					foreach (var buff_item in ht[key] as ArrayList)
					{
						ret.buffSlot.Add(buff_item.ToString());
					}
				}
			}
		}
		else
		{
			ret.id = "0";
			ret.lv = 0;
			ret.quality = 0;
		}
		return ret;
	}

	/// <summary>
	/// A real table yields as many strengthen values as the data holds, possibly none; the
	/// placeholder always has exactly four zeros.
	/// </summary>
	private PvpSkill ParseSkill (Hashtable ht)
	{
		PvpSkill ret = new PvpSkill ();
		if (ht != null)
		{
			ret.id = ht ["id"].ToString ();
			if (ht.ContainsKey ("strengthen_prop")) 
			{
				foreach (var prop in ht["strengthen_prop"] as ArrayList) {
					ret.strengthen_prop.Add(int.Parse(prop.ToString()));
				}
			}
		} 
		else
		{
			ret.id = "0";
			for (int i = 0; i < 4; i++) 
			{
				ret.strengthen_prop.Add(0);
			}
		}
		return ret;
	}
};
