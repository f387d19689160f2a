/*
 * Holds the part of the shared CSDatabase that loads item, logistics, message, mission and
 * NPC-equipment tables from text data and answers lookups over them. Each loader fetches text with
 * LoadTextData and gives ParseTextData a callback that turns one string[] of fields into an info
 * object, then stores it in a member dictionary keyed by id or type. Query methods scan those
 * dictionaries, so they return entries in dictionary enumeration order. Reset methods such as
 * ClearItemData, ClearLogisticsDatabase and ClearMission zero the per-player state in place and
 * keep the loaded definitions. A table that ends up empty sets the static s_IsDataError flag and
 * reports a data-error event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CSDatabase
{
	/// <summary>
	/// Scans every item's blueprint material slots for an exact id match. An item is added once per
	/// matching slot, so a blueprint listing the same material twice appears twice in the result. A
	/// null or empty id gives an empty list, not null.
	/// </summary>
	public List<CSDatabase.ItemInfo> GetItemOfBlueprintByMaterial(string materialId)
	{
		List<CSDatabase.ItemInfo> list = new List<CSDatabase.ItemInfo>();
		if (!string.IsNullOrEmpty(materialId))
		{
			foreach (CSDatabase.ItemInfo item in this.m_itemTable.Values)
			{
				if (item.m_BlueprintEquip != null)
				{
					List<string> material = item.m_BlueprintEquip.m_material;
					foreach (string blueprintMaterial in material)
					{
						if (blueprintMaterial == materialId)
						{
							list.Add(item);
						}
					}
				}
			}
		}
		return list;
	}

	public List<CSDatabase.ItemInfo> GetItemOfBuffProperty()
	{
		// Collects items whose buff-property list (filled from field 9 by the loader) has at least
		// one entry.
		List<CSDatabase.ItemInfo> list = new List<CSDatabase.ItemInfo>();
		using (CSDatabase.ItemTable.Enumerator enumerator = this.m_itemTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CSDatabase.ItemInfo> current = enumerator.Current;
				if (current.Value.m_BuffProperty.Count > 0)
				{
					list.Add(current.Value);
				}
			}
		}
		return list;
	}

	public List<CSDatabase.ItemInfo> GetItemListByItemEffectCode(CSDatabase.ItemEffectCode itemEffectCode)
	{
		List<CSDatabase.ItemInfo> list = new List<CSDatabase.ItemInfo>();
		foreach (KeyValuePair<string, CSDatabase.ItemInfo> entry in this.m_itemTable)
		{
			if (entry.Value.m_effectCode == itemEffectCode)
			{
				list.Add(entry.Value);
			}
		}
		return list;
	}

	/// <summary>
	/// Runs two passes over the item table. The first returns the first Activity-effect item the
	/// player holds (Amount &gt; 0). Failing that, the second returns the first Activity item
	/// whatever its amount, so a held one is preferred. Returns null only when no Activity item is
	/// defined.
	/// </summary>
	public CSDatabase.ItemInfo GetApIem()
	{
		foreach (KeyValuePair<string, CSDatabase.ItemInfo> entry in this.m_itemTable)
		{
			if (entry.Value.m_effectCode == CSDatabase.ItemEffectCode.Activity && entry.Value.Amount > 0)
			{
				return entry.Value;
			}
		}
		foreach (KeyValuePair<string, CSDatabase.ItemInfo> entry in this.m_itemTable)
		{
			if (entry.Value.m_effectCode == CSDatabase.ItemEffectCode.Activity)
			{
				return entry.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// Resets only the owned amount of each item and keeps the loaded definitions, so the table
	/// need not be reloaded.
	/// </summary>
	public void ClearItemData()
	{
		using (CSDatabase.ItemTable.Enumerator enumerator = this.m_itemTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.Value.Amount = 0;
			}
		}
	}

	/// <summary>
	/// Returns the first PassTicket-effect item in enumeration order, or null if none is defined.
	/// </summary>
	public CSDatabase.ItemInfo GetPassTicket()
	{
		using (CSDatabase.ItemTable.Enumerator enumerator = this.m_itemTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CSDatabase.ItemInfo> current = enumerator.Current;
				if (current.Value.m_effectCode == CSDatabase.ItemEffectCode.PassTicket)
				{
					return current.Value;
				}
			}
		}
		return null;
	}

	private void LoadItemInfoData()
	{
		// Builds every row into a temporary list first so it can be sorted before it goes into
		// m_itemTable.
		string text = this.LoadTextData("item_info", string.Empty, true);
		ArrayList _itemTable = new ArrayList();
		this.ParseTextData(text, delegate(string[] fields)
		{
			// Rows with fewer than 8 fields are logged and skipped. Fields 8 and 9 are optional.
			if (fields.Length < 8)
			{
				UnityEngine.Debug.Log("There are not enough fields in item_info");
			}
			else
			{
				CSDatabase.ItemInfo itemInfo = new CSDatabase.ItemInfo();
				itemInfo.m_id = fields[0];
				itemInfo.m_name = CSLocalization.Get(fields[1]);
				itemInfo.m_description = CSLocalization.Get(fields[2]);
				// Field 3 is a JSON object. An "LV" key gives the item level, and any other key is
				// parsed as the numeric effect code. The loop breaks after handling the first
				// non-"LV" key. Hashtable order is not defined, so an "LV" entry enumerated after
				// that key is not read.
				Hashtable effects = (Hashtable)MiniJSON.jsonDecode(fields[3]);
				foreach (DictionaryEntry effect in effects)
				{
					string key = effect.Key.ToString();
					if (key != "LV")
					{
						itemInfo.m_effectCode = (CSDatabase.ItemEffectCode)int.Parse(key);
						if (itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Components)
						{
							// For Components, each attribute pair overwrites m_key and m_value, so
							// only the last pair enumerated is kept.
							itemInfo.m_attrValue = new CSDatabase.AttrValue();
							Hashtable attributes = (Hashtable)effect.Value;
							foreach (DictionaryEntry attribute in attributes)
							{
								itemInfo.m_attrValue.m_key = int.Parse(attribute.Key.ToString());
								itemInfo.m_attrValue.m_value = int.Parse(attribute.Value.ToString());
							}
							break;
						}
						if (itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Blueprint)
						{
							// Blueprint effects carry an object with optional "id", "slot" (an
							// array of material ids, stored as strings in order) and "gcoin" keys.
							// A missing key leaves that field at its default.
							itemInfo.m_BlueprintEquip = new CSDatabase.ItemInfo.BlueprintEquip();
							Hashtable blueprint = (Hashtable)effect.Value;
							if (blueprint.ContainsKey("id"))
							{
								itemInfo.m_BlueprintEquip.m_id = blueprint["id"].ToString();
							}
							if (blueprint.ContainsKey("slot"))
							{
								ArrayList slots = (ArrayList)blueprint["slot"];
								for (int i = 0; i < slots.Count; i++)
								{
									itemInfo.m_BlueprintEquip.m_material.Add(slots[i].ToString());
								}
							}
							if (blueprint.ContainsKey("gcoin"))
							{
								itemInfo.m_BlueprintEquip.m_gcoin = int.Parse(blueprint["gcoin"].ToString());
							}
							break;
						}
						// Fukubukuro effects carry no scalar value. Every other effect code
						// expects an integer effect value, and int.Parse throws on anything else.
						if (itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Fukubukuro)
						{
							break;
						}
						itemInfo.m_effectValue = int.Parse(effect.Value.ToString());
						break;
					}
					else
					{
						itemInfo.m_lv = int.Parse(effect.Value.ToString());
					}
				}
				// Field 4 is a JSON object whose values, in Hashtable enumeration order, become
				// the buy prices. Its keys are ignored.
				itemInfo.m_buyPrice = new List<int>();
				Hashtable prices = (Hashtable)MiniJSON.jsonDecode(fields[4]);
				foreach (DictionaryEntry price in prices)
				{
					itemInfo.m_buyPrice.Add(int.Parse(price.Value.ToString()));
				}
				itemInfo.m_sellPrice = int.Parse(fields[5]);
				itemInfo.m_icon = fields[6];
				if (itemInfo.m_icon == null || itemInfo.m_icon == string.Empty)
				{
					UnityEngine.Debug.Log("Item " + itemInfo.m_id + " icon is null");
				}
				itemInfo.Quality = int.Parse(fields[7]);
				if (fields.Length > 8)
				{
					itemInfo.m_fromWhere = fields[8];
				}
				if (fields.Length > 9 && !string.IsNullOrEmpty(fields[9]))
				{
					// Field 9 is a JSON array of arrays. Each inner array of integers becomes one
					// buff-property list, for example [[1,5],[2,10]] gives two lists.
					ArrayList buffProperties = (ArrayList)MiniJSON.jsonDecode(fields[9]);
					foreach (ArrayList buffValues in buffProperties)
					{
						List<int> buffProperty = new List<int>();
						foreach (object value in buffValues)
						{
							buffProperty.Add(int.Parse(value.ToString()));
						}
						itemInfo.m_BuffProperty.Add(buffProperty);
					}
				}
				_itemTable.Add(itemInfo);
			}
		});
		// After sorting, rows are copied in sorted order. A repeated id replaces the earlier entry
		// instead of throwing, so the last duplicate in sorted order wins.
		_itemTable.Sort(new CSDatabase.SkillDoingComparer());
		foreach (CSDatabase.ItemInfo item in _itemTable)
		{
			if (this.m_itemTable.ContainsKey(item.m_id))
			{
				this.m_itemTable[item.m_id] = item;
			}
			else
			{
				this.m_itemTable.Add(item.m_id, item);
			}
		}
		// An empty item table after loading marks the whole database as having a data error and
		// records an analytics event when CSTalkingData exists.
		if (this.m_itemTable.Count == 0)
		{
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnEvent("\u8cc7\u6599\u932f\u8aa4", "txt", "item_info");
			}
			UnityEngine.Debug.LogWarning("\u8cc7\u6599\u932f\u8aa4txt item_info");
			CSDatabase.s_IsDataError = true;
		}
	}

	public void SetLogisticsOwn(CSRespondData.Equip equip)
	{
		// The equip id is searched across every logistics type table. The matching definition
		// object itself is updated and registered as owned, so the definition and owned maps share
		// that instance.
		CSDatabase.LogisticsInfo logisticsInfoById = this.GetLogisticsInfoById(equip.id);
		if (logisticsInfoById != null)
		{
			logisticsInfoById.Set(equip);
			// Amount is forced to 1 whatever Set copied, and a second call for the same id
			// replaces the entry instead of adding another.
			logisticsInfoById.Amount = 1;
			if (!this.m_logisticsOwn.ContainsKey(logisticsInfoById.m_id))
			{
				this.m_logisticsOwn.Add(logisticsInfoById.m_id, logisticsInfoById);
			}
			else
			{
				this.m_logisticsOwn[logisticsInfoById.m_id] = logisticsInfoById;
			}
		}
		else
		{
			UnityEngine.Debug.Log(equip.id + "not found");
		}
	}

	public void ClearLogisticsOwn()
	{
		this.m_logisticsOwn.Clear();
	}

	public void ClearLogisticsDatabase()
	{
		// Resets every logistics definition to an unowned baseline: level 0, quality 1, amount 0,
		// six empty slot strings and no properties. The loaded stats, names and prices stay.
		using (CSDatabase.LogisticsDatabase.Enumerator enumerator = this.m_logisticsDatabase.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<CSDatabase.LogisticsType, CSDatabase.LogisticsTable> current = enumerator.Current;
				using (CSDatabase.LogisticsTable.Enumerator enumerator2 = current.Value.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						KeyValuePair<string, CSDatabase.LogisticsInfo> current2 = enumerator2.Current;
						current2.Value.m_lv = 0;
						current2.Value.Quality = 1;
						current2.Value.m_currentOwn = false;
						current2.Value.Amount = 0;
						current2.Value.Slot.Clear();
						// The slot list is rebuilt with exactly six empty entries so later code
						// can index slots 0 to 5 without a bounds check.
						for (int i = 0; i < 6; i++)
						{
							current2.Value.Slot.Add(string.Empty);
						}
						current2.Value.m_prop.Clear();
					}
				}
			}
		}
	}

	public bool CheckStarUp(CSDatabase.LogisticsInfo logisticsInfo)
	{
		// Star-up is allowed only below the global star cap, below the fragment's own m_starMaxLv,
		// and when enough fragments are held.
		if (logisticsInfo.m_lv < CSGlobalScript.s_MaxStarCount)
		{
			CSDatabase.FragmentInfo fragmentInfoById = this.GetFragmentInfoById(logisticsInfo.m_CombineFrom);
			if (fragmentInfoById == null)
			{
				return false;
			}
			int need = 1;
			// An unowned item uses the first condition entry, because it is being unlocked. An
			// owned one uses the entry at its current level. Example: owned at level 2 with
			// m_condition [10,20,30] needs 30 fragments. m_condition must hold an entry at index
			// m_lv, since it is read before the m_starMaxLv check.
			need = ((!logisticsInfo.m_currentOwn) ? fragmentInfoById.m_condition[0] : fragmentInfoById.m_condition[logisticsInfo.m_lv]);
			if (logisticsInfo.m_lv >= fragmentInfoById.m_starMaxLv)
			{
				return false;
			}
			if (fragmentInfoById.Amount >= need)
			{
				return true;
			}
		}
		return false;
	}

	public float CalculateLogisticsValue(CSDatabase.LogisticsInfo _LogisticsInfo)
	{
		float result = 0f;
		if (_LogisticsInfo != null)
		{
			// The level is mapped to a list index by subtracting 1 and clamping negatives to 0, so
			// levels 0 and 1 both read index 0. Example: level 3 reads m_levelAddition[2][0]. With
			// the five lists the loader builds, level 6 gives index 5, fails the Count check and
			// returns 0.
			int levelIndex = _LogisticsInfo.m_lv - 1;
			if (levelIndex < _LogisticsInfo.m_levelAddition.Count)
			{
				if (levelIndex < 0)
				{
					levelIndex = 0;
				}
				if (_LogisticsInfo.m_levelAddition[levelIndex].Count > 0)
				{
					result = _LogisticsInfo.m_levelAddition[levelIndex][0];
				}
			}
		}
		return result;
	}

	private void CreateLogisticsDatabase()
	{
		// Creates one empty table for each of the five logistics types. This must run before
		// LoadLogisticsInfoData, which adds a row only when a table for its type already exists.
		if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.Trainer))
		{
			this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.Trainer, new CSDatabase.LogisticsTable());
		}
		if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.ProtectionStaff))
		{
			this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.ProtectionStaff, new CSDatabase.LogisticsTable());
		}
		if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.Cheerleading))
		{
			this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.Cheerleading, new CSDatabase.LogisticsTable());
		}
		if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.FoldingStool))
		{
			this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.FoldingStool, new CSDatabase.LogisticsTable());
		}
		if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.Mouthguard))
		{
			this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.Mouthguard, new CSDatabase.LogisticsTable());
		}
	}

	/// <summary>
	/// Returns the first table hit in enumeration order. Null or empty ids return null without
	/// scanning.
	/// </summary>
	public CSDatabase.LogisticsInfo GetLogisticsInfoById(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			foreach (CSDatabase.LogisticsTable table in this.m_logisticsDatabase.Values)
			{
				if (table.ContainsKey(id))
				{
					return table[id];
				}
			}
		}
		return null;
	}

	public CSDatabase.LogisticsDatabase GetLogisticsTable()
	{
		return this.m_logisticsDatabase;
	}

	public CSDatabase.LogisticsInfo GetLogisticsOwn(string id)
	{
		if (!this.m_logisticsOwn.ContainsKey(id))
		{
			return null;
		}
		return this.m_logisticsOwn[id];
	}

	/// <summary>
	/// Returns null instead of an empty map when nothing is owned, so callers must check for null
	/// before iterating.
	/// </summary>
	public CSDatabase.LogisticsOwn GetLogisticsInfoOwn()
	{
		if (this.m_logisticsOwn.Count == 0)
		{
			return null;
		}
		return this.m_logisticsOwn;
	}

	public CSDatabase.LogisticsTable GetLogisticsTableByType(CSDatabase.LogisticsType logisticsType)
	{
		if (this.m_logisticsDatabase.ContainsKey(logisticsType))
		{
			return this.m_logisticsDatabase[logisticsType];
		}
		return null;
	}

	public CSDatabase.LogisticsType GetLogisticsTypeById(string id)
	{
		// The type comes from the first four characters of the id: 0401 Trainer, 0402
		// ProtectionStaff, 0403 Cheerleading, 0404 Mouthguard, 0405 FoldingStool. Null, empty, "0"
		// or any other prefix gives None. Ids from one to three characters long make Substring
		// throw.
		if (!string.IsNullOrEmpty(id))
		{
			if (id != "0")
			{
				string prefix = id.Substring(0, 4);
				if (prefix != null)
				{
					if (!(prefix == "0401"))
					{
						if (!(prefix == "0402"))
						{
							if (!(prefix == "0403"))
							{
								if (!(prefix == "0404"))
								{
									if (prefix == "0405")
									{
										return CSDatabase.LogisticsType.FoldingStool;
									}
								}
								else
								{
									return CSDatabase.LogisticsType.Mouthguard;
								}
							}
							else
							{
								return CSDatabase.LogisticsType.Cheerleading;
							}
						}
						else
						{
							return CSDatabase.LogisticsType.ProtectionStaff;
						}
					}
					else
					{
						return CSDatabase.LogisticsType.Trainer;
					}
				}
			}
		}
		return CSDatabase.LogisticsType.None;
	}

	public void LoadLogisticsInfoData()
	{
		string text = this.LoadTextData("equip_info", string.Empty, true);
		this.ParseTextData(text, delegate(string[] fields)
		{
			// Rows with fewer than 15 fields clear m_LoadEquipInfoSuccess and are skipped. Fields
			// 31 and 33 are optional.
			if (fields.Length < 15)
			{
				this.m_LoadEquipInfoSuccess = false;
				UnityEngine.Debug.Log("There are not enough fields in equip_info");
			}
			else
			{
				CSDatabase.LogisticsInfo logisticsInfo = new CSDatabase.LogisticsInfo();
				string id = fields[0];
				// A leading '-' is stripped from the id and marks the entry m_dontOpen, so
				// "-040101" is stored as "040101" with m_dontOpen true. The first character is
				// read directly, so an empty id field throws.
				if (id[0] == '-')
				{
					logisticsInfo.m_id = id.Substring(1);
					logisticsInfo.m_dontOpen = true;
				}
				else
				{
					logisticsInfo.m_id = id;
					logisticsInfo.m_dontOpen = false;
				}
				// Only ids starting with "04" are logistics entries. Any other row is skipped
				// without a log.
				if (!(logisticsInfo.m_id.Substring(0, 2) != "04"))
				{
					logisticsInfo.m_name = CSLocalization.Get(fields[1]);
					logisticsInfo.m_levelAddition = new List<List<float>>();
					// Fields 2 to 6 are JSON arrays of numbers. They produce exactly five
					// per-level addition lists, indexed 0 to 4 by CalculateLogisticsValue and
					// GetLogisticDescription.
					for (int i = 2; i <= 6; i++)
					{
						List<float> levelAddition = new List<float>();
						ArrayList levelValues = (ArrayList)MiniJSON.jsonDecode(fields[i]);
						foreach (object value in levelValues)
						{
							levelAddition.Add(float.Parse(value.ToString()));
						}
						logisticsInfo.m_levelAddition.Add(levelAddition);
					}
					logisticsInfo.m_sellPrice = int.Parse(fields[7]);
					logisticsInfo.m_buyPrice = new List<int>();
					Hashtable prices = (Hashtable)MiniJSON.jsonDecode(fields[8]);
					foreach (DictionaryEntry price in prices)
					{
						logisticsInfo.m_buyPrice.Add(int.Parse(price.Value.ToString()));
					}
					logisticsInfo.m_description = CSLocalization.Get(fields[9]);
					logisticsInfo.m_equippedLevel = int.Parse(fields[10]);
					logisticsInfo.m_suitId = fields[11];
					logisticsInfo.m_icon = fields[12];
					logisticsInfo.m_model = fields[13];
					logisticsInfo.Quality = int.Parse(fields[14]);
					if (fields.Length > 31)
					{
						logisticsInfo.m_fromWhere = fields[31];
					}
					logisticsInfo.m_type = this.GetLogisticsTypeById(logisticsInfo.m_id);
					if (fields.Length > 33)
					{
						logisticsInfo.m_ToFragmentAmount = int.Parse(fields[33]);
					}
					// m_LoadLogisticsInfoSuccess is overwritten on each row, so after loading it
					// reflects only the last "04" row. A row whose type maps to None never finds a
					// table and is logged.
					if (this.m_logisticsDatabase.ContainsKey(logisticsInfo.m_type))
					{
						this.m_LoadLogisticsInfoSuccess = true;
						this.m_logisticsDatabase[logisticsInfo.m_type].Add(logisticsInfo.m_id, logisticsInfo);
					}
					else
					{
						this.m_LoadLogisticsInfoSuccess = false;
						UnityEngine.Debug.Log(string.Concat(new object[]
						{
							"(id:",
							logisticsInfo.m_id,
							" name:",
							logisticsInfo.m_name,
							")",
							logisticsInfo.m_type,
							"'s inventory table doesn't exist!"
						}));
					}
				}
			}
		});
		// Any logistics type left with no entries flags a data error once and stops checking the
		// remaining types.
		foreach (KeyValuePair<CSDatabase.LogisticsType, CSDatabase.LogisticsTable> entry in this.m_logisticsDatabase)
		{
			if (entry.Value.Count == 0)
			{
				if (CSTalkingData.s_instance != null)
				{
					CSTalkingData.s_instance.OnEvent("\u8cc7\u6599\u932f\u8aa4", "txt", "equip_info - logistics");
				}
				UnityEngine.Debug.LogWarning("\u8cc7\u6599\u932f\u8aa4txt equip_info-logistics");
				CSDatabase.s_IsDataError = true;
				return;
			}
		}
	}

	public string GetLogisticDescription(CSDatabase.LogisticsInfo info)
	{
		if (info == null)
		{
			return string.Empty;
		}
		// The type is derived again from the id instead of read from m_type, so an unrecognised
		// prefix yields an empty string.
		CSDatabase.LogisticsType logisticsTypeById = this.GetLogisticsTypeById(info.m_id);
		if (logisticsTypeById == CSDatabase.LogisticsType.None)
		{
			return string.Empty;
		}
		string text = string.Empty;
		switch (logisticsTypeById)
		{
		case CSDatabase.LogisticsType.Trainer:
			text = Localization.Get("BoxHallAddExpWhenWin");
			break;
		case CSDatabase.LogisticsType.ProtectionStaff:
			text = Localization.Get("FallenTimeReduce");
			break;
		case CSDatabase.LogisticsType.Cheerleading:
			text = Localization.Get("BoxerExpAdd");
			break;
		case CSDatabase.LogisticsType.Mouthguard:
			text = Localization.Get("ReduceEnemySuperAttack");
			break;
		case CSDatabase.LogisticsType.FoldingStool:
			text = Localization.Get("RecoverResistPointAfterTurn");
			break;
		}
		// Uses the same level-to-index mapping as CalculateLogisticsValue. The localized
		// template's "##" placeholder is replaced with that value. Example: level 2 with
		// m_levelAddition[1] = [15] turns "##" into "15". A level past the loaded lists shows 0.
		int levelIndex = info.m_lv - 1;
		float addition = 0f;
		if (levelIndex < info.m_levelAddition.Count)
		{
			if (levelIndex < 0)
			{
				levelIndex = 0;
			}
			if (info.m_levelAddition[levelIndex].Count > 0)
			{
				addition = info.m_levelAddition[levelIndex][0];
			}
		}
		return text.Replace("##", addition.ToString());
	}

	private void LoadMessageInfoData()
	{
		// The downloaded text is cached in PlayerPrefs under "b". Non-empty text, or any text when
		// no cache exists yet, overwrites the cache. Empty text with an existing cache falls back
		// to the cached copy.
		string text = this.LoadTextData("message_info", "UrlFile", true);
		UnityEngine.Debug.LogWarning("message_info DATA " + text);
		if (!string.IsNullOrEmpty(text) || !PlayerPrefs.HasKey("b"))
		{
			PlayerPrefs.SetString("b", text);
		}
		else
		{
			text = PlayerPrefs.GetString("b");
		}
		this.ParseTextData(text, delegate(string[] fields)
		{
			CSDatabase.MessageInfo messageInfo = new CSDatabase.MessageInfo();
			messageInfo.m_id = fields[0];
			messageInfo.m_type = (CSDatabase.MessageInfoType)int.Parse(fields[1]);
			messageInfo.m_content = CSLocalization.Get(fields[2]);
			if (fields.Length > 3)
			{
				messageInfo.m_picture = fields[3];
			}
			// The per-type dictionary is created before the picture check, so a type whose rows
			// are all rejected still has an empty entry.
			if (!this.m_messageTable.ContainsKey(messageInfo.m_type))
			{
				this.m_messageTable.Add(messageInfo.m_type, new Dictionary<string, CSDatabase.MessageInfo>());
			}
			// Loading messages need a picture. Rows without one are logged and dropped. Repeated
			// ids replace the earlier message.
			if (messageInfo.m_type == CSDatabase.MessageInfoType.Loading && string.IsNullOrEmpty(messageInfo.m_picture))
			{
				UnityEngine.Debug.LogWarning("message_info " + messageInfo.m_id + " pic is null");
			}
			else
			{
				if (this.m_messageTable[messageInfo.m_type].ContainsKey(messageInfo.m_id))
				{
					this.m_messageTable[messageInfo.m_type][messageInfo.m_id] = messageInfo;
				}
				else
				{
					this.m_messageTable[messageInfo.m_type].Add(messageInfo.m_id, messageInfo);
				}
			}
		});
	}

	public CSDatabase.MessageTable GetMessageTable()
	{
		if (this.m_messageTable != null)
		{
			return this.m_messageTable;
		}
		return null;
	}

	/// <summary>
	/// Returns null when either the type or the id is missing, instead of throwing.
	/// </summary>
	public CSDatabase.MessageInfo GetMessageInfoById(CSDatabase.MessageInfoType type, string id)
	{
		if (!this.m_messageTable.ContainsKey(type))
		{
			return null;
		}
		if (!this.m_messageTable[type].ContainsKey(id))
		{
			return null;
		}
		return this.m_messageTable[type][id];
	}

	public CSDatabase.MessageInfo GetRandomMessageInfo(CSDatabase.MessageInfoType type)
	{
		if (!this.m_messageTable.ContainsKey(type))
		{
			return null;
		}
		Dictionary<string, CSDatabase.MessageInfo> dictionary = this.m_messageTable[type];
		int index = 0;
		// Random.Range with integer bounds excludes the maximum, so pick is a valid position from
		// 0 to Count-1. The dictionary is walked to that position because Dictionary has no
		// indexer by position. With no entries the loop never runs and null comes back.
		int pick = UnityEngine.Random.Range(0, dictionary.Count);
		foreach (KeyValuePair<string, CSDatabase.MessageInfo> entry in dictionary)
		{
			if (index == pick)
			{
				return entry.Value;
			}
			index++;
		}
		return null;
	}

	public void ClearMission()
	{
		// Puts every mission back to Doing with no progress. Definitions are kept.
		using (CSDatabase.MissionTable.Enumerator enumerator = this.m_MissionTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CSDatabase.MissionInfo> current = enumerator.Current;
				current.Value.m_State = CSDatabase.MissionState.Doing;
				current.Value.m_finishAmount = 0;
			}
		}
	}

	public CSDatabase.MissionTable GetMissionTable()
	{
		return this.m_MissionTable;
	}

	/// <summary>
	/// Returns an untyped ArrayList of MissionInfo, so callers must cast elements.
	/// </summary>
	public ArrayList GetMissionByCycleType(CSDatabase.MissionCycleType Type)
	{
		ArrayList arrayList = new ArrayList();
		using (CSDatabase.MissionTable.Enumerator enumerator = this.m_MissionTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CSDatabase.MissionInfo> current = enumerator.Current;
				if (current.Value.m_cycle == Type)
				{
					arrayList.Add(current.Value);
				}
			}
		}
		return arrayList;
	}

	public ArrayList GetMissionByType(CSDatabase.MissionType Type)
	{
		ArrayList arrayList = new ArrayList();
		using (CSDatabase.MissionTable.Enumerator enumerator = this.m_MissionTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CSDatabase.MissionInfo> current = enumerator.Current;
				if (current.Value.m_targetType == Type)
				{
					arrayList.Add(current.Value);
				}
			}
		}
		return arrayList;
	}

	public CSDatabase.MissionInfo GetMissionInfoById(string id)
	{
		if (this.m_MissionTable.ContainsKey(id))
		{
			return this.m_MissionTable[id];
		}
		return null;
	}

	/// <summary>
	/// Matches only the target id and ignores the target type, returning the first match in
	/// enumeration order. GetMissionInfo matches both.
	/// </summary>
	public CSDatabase.MissionInfo GetMissionInfoByTargetId(int targetId)
	{
		using (CSDatabase.MissionTable.Enumerator enumerator = this.m_MissionTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CSDatabase.MissionInfo> current = enumerator.Current;
				if (current.Value.m_targetId == targetId)
				{
					return current.Value;
				}
			}
		}
		return null;
	}

	public CSDatabase.MissionInfo GetMissionInfo(CSDatabase.MissionType type, int target)
	{
		using (CSDatabase.MissionTable.Enumerator enumerator = this.m_MissionTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CSDatabase.MissionInfo> current = enumerator.Current;
				if (current.Value.m_targetType == type && current.Value.m_targetId == target)
				{
					return current.Value;
				}
			}
		}
		return null;
	}

	public bool IsMissionFinish()
	{
		// True if any mission is finished and its cycle is not blocked. Daily missions are ignored
		// while GetLockResult reports true for MissionDaily, and Mission-cycle ones while it
		// reports true for EquipGloves. Other cycles always count.
		using (CSDatabase.MissionTable.Enumerator enumerator = this.m_MissionTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CSDatabase.MissionInfo> current = enumerator.Current;
				if (current.Value.m_State == CSDatabase.MissionState.Finish)
				{
					if (current.Value.m_cycle != CSDatabase.MissionCycleType.Daily || !CSDatabase.instance.GetLockResult(CSDatabase.LockType.MissionDaily, false))
					{
						if (current.Value.m_cycle != CSDatabase.MissionCycleType.Mission || !CSDatabase.instance.GetLockResult(CSDatabase.LockType.EquipGloves, false))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	public bool IsMissionFinish(CSDatabase.MissionCycleType Type)
	{
		bool result;
		// Same check as the parameterless overload, restricted to one cycle type.
		using (CSDatabase.MissionTable.Enumerator enumerator = this.m_MissionTable.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, CSDatabase.MissionInfo> current = enumerator.Current;
				if (current.Value.m_cycle == Type && current.Value.m_State == CSDatabase.MissionState.Finish)
				{
					if (Type != CSDatabase.MissionCycleType.Daily || !CSDatabase.instance.GetLockResult(CSDatabase.LockType.MissionDaily, false))
					{
						if (Type != CSDatabase.MissionCycleType.Mission || !CSDatabase.instance.GetLockResult(CSDatabase.LockType.EquipGloves, false))
						{
							result = true;
							return result;
						}
					}
				}
			}
		}
		result = false;
		return result;
	}

	/// <summary>
	/// The int state is cast straight to MissionState with no range check. Returns null, after
	/// logging, when the id is unknown.
	/// </summary>
	public CSDatabase.MissionInfo SetMissionData(string ID, int State, int Times)
	{
		CSDatabase.MissionInfo missionInfoById = this.GetMissionInfoById(ID);
		if (missionInfoById != null)
		{
			missionInfoById.m_State = (CSDatabase.MissionState)State;
			missionInfoById.m_finishAmount = Times;
		}
		else
		{
			UnityEngine.Debug.Log("cannot found mission id " + ID);
		}
		return missionInfoById;
	}

	public void SetMissionState(string ID, int State)
	{
		CSDatabase.MissionInfo missionInfoById = this.GetMissionInfoById(ID);
		if (missionInfoById != null)
		{
			missionInfoById.m_State = (CSDatabase.MissionState)State;
		}
		else
		{
			UnityEngine.Debug.Log("cannot found mission id " + ID);
		}
	}

	private void LoadMissionData()
	{
		string text = this.LoadTextData("mission_info", string.Empty, true);
		this.ParseTextData(text, delegate(string[] fields)
		{
			CSDatabase.MissionInfo missionInfo = new CSDatabase.MissionInfo();
			missionInfo.m_id = CSCommonFunctionScript.GetStringData(fields, 0);
			missionInfo.m_name = CSLocalization.Get(CSCommonFunctionScript.GetStringData(fields, 1));
			missionInfo.m_description = CSLocalization.Get(CSCommonFunctionScript.GetStringData(fields, 2));
			missionInfo.m_cycle = (CSDatabase.MissionCycleType)CSCommonFunctionScript.GetIntData(fields, 3, string.Empty);
			missionInfo.m_targetType = (CSDatabase.MissionType)CSCommonFunctionScript.GetIntData(fields, 4, string.Empty);
			// An empty target id cell means no specific target and is stored as 0.
			if (fields[5] == string.Empty)
			{
				missionInfo.m_targetId = 0;
			}
			else
			{
				missionInfo.m_targetId = CSCommonFunctionScript.GetIntData(fields, 5, string.Empty);
			}
			missionInfo.m_targetAmount = CSCommonFunctionScript.GetIntData(fields, 6, string.Empty);
			missionInfo.m_reward = new List<CSDatabase.RewardInfo>();
			if (fields[7] != null && fields[7] != string.Empty)
			{
				ArrayList rewards = new ArrayList();
				// Field 7 is a JSON object of reward id to amount. Rewards are reordered so any
				// "exp" reward comes first, and the rest follow in Hashtable enumeration order.
				Hashtable rewardAmounts = (Hashtable)MiniJSON.jsonDecode(fields[7]);
				foreach (DictionaryEntry rewardAmount in rewardAmounts)
				{
					rewards.Add(CSDatabase.NewRewardInfo(rewardAmount.Key.ToString(), int.Parse(rewardAmount.Value.ToString()), string.Empty, 0));
				}
				foreach (CSDatabase.RewardInfo rewardInfo in rewards)
				{
					if (rewardInfo.m_ID == "exp")
					{
						missionInfo.m_reward.Add(rewardInfo);
					}
				}
				foreach (CSDatabase.RewardInfo rewardInfo in rewards)
				{
					if (rewardInfo.m_ID != "exp")
					{
						missionInfo.m_reward.Add(rewardInfo);
					}
				}
			}
			missionInfo.m_preProcedureID = CSCommonFunctionScript.GetStringData(fields, 8);
			// Dictionary.Add throws on a repeated mission id, unlike the item and message loaders,
			// which overwrite.
			this.m_MissionTable.Add(missionInfo.m_id, missionInfo);
		});
		// Picture data is loaded only after mission data, so the picture table is ready whenever
		// missions are.
		this.LoadMissionTypePicData();
	}

	public CSDatabase.MissionTypePic GetMissionTypePicByMission(CSDatabase.MissionInfo Data)
	{
		int targetType = (int)Data.m_targetType;
		// The lookup key is the numeric target type. CollectionEquip missions append "_0" plus the
		// target id, so a target id of 3 gives "<type>_03", matching per-equipment rows in
		// mission_typepic.
		string key = targetType.ToString();
		if (Data.m_targetType == CSDatabase.MissionType.CollectionEquip)
		{
			key = key + "_0" + Data.m_targetId;
		}
		if (!this.m_MissionTypePicTable.ContainsKey(key))
		{
			return null;
		}
		return this.m_MissionTypePicTable[key];
	}

	private void LoadMissionTypePicData()
	{
		string text = this.LoadTextData("mission_typepic", "Local", true);
		this.ParseTextData(text, delegate(string[] fields)
		{
			CSDatabase.MissionTypePic missionTypePic = new CSDatabase.MissionTypePic();
			missionTypePic.m_Type = CSCommonFunctionScript.GetStringData(fields, 0);
			missionTypePic.m_Description = CSCommonFunctionScript.GetStringData(fields, 1);
			missionTypePic.m_Item = CSCommonFunctionScript.GetIntData(fields, 2, string.Empty);
			missionTypePic.m_PicName = CSCommonFunctionScript.GetStringData(fields, 3);
			this.m_MissionTypePicTable.Add(missionTypePic.m_Type, missionTypePic);
		});
	}

	private void LoadNpcEquipData()
	{
		string text = this.LoadTextData("npc_equip", "UrlFile", true);
		// Each row may supply one glove, one shoe and one bikini id in fields 0 to 2. Empty cells
		// are skipped, so the three lists can differ in length. Every row needs at least three
		// fields.
		this.ParseTextData(text, delegate(string[] fields)
		{
			string equipId = fields[0];
			if (!string.IsNullOrEmpty(equipId))
			{
				this.m_NpcEquip_Gloves.Add(equipId);
			}
			equipId = fields[1];
			if (!string.IsNullOrEmpty(equipId))
			{
				this.m_NpcEquip_Shoes.Add(equipId);
			}
			equipId = fields[2];
			if (!string.IsNullOrEmpty(equipId))
			{
				this.m_NpcEquip_Bikini.Add(equipId);
			}
		});
	}

	public ArrayList GetNpcEquipRandom()
	{
		// Loads lazily only when the gloves list is empty. The result always holds gloves, shoes
		// and bikini in that order, one uniform random pick from each list. The shoes and bikini
		// lists must be non-empty when it runs.
		if (this.m_NpcEquip_Gloves.Count == 0)
		{
			this.LoadNpcEquipData();
		}
		ArrayList arrayList = new ArrayList();
		string value = this.m_NpcEquip_Gloves[UnityEngine.Random.Range(0, this.m_NpcEquip_Gloves.Count)];
		arrayList.Add(value);
		value = this.m_NpcEquip_Shoes[UnityEngine.Random.Range(0, this.m_NpcEquip_Shoes.Count)];
		arrayList.Add(value);
		value = this.m_NpcEquip_Bikini[UnityEngine.Random.Range(0, this.m_NpcEquip_Bikini.Count)];
		arrayList.Add(value);
		return arrayList;
	}

	public CSDatabase.NpcTable GetNpcTable()
	{
		return this.m_npcTable;
	}

	public CSDatabase.NpcInfo GetNpcInfoById(string id)
	{
		// Null or empty ids and unknown ids both give null.
		if (!string.IsNullOrEmpty(id) && this.m_npcTable.ContainsKey(id))
		{
			return this.m_npcTable[id];
		}
		return null;
	}
}
