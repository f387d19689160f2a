/*
 * Turns text tables into in-memory lookups and answers queries on them: chapter info, scene info,
 * weekday openings, chapter dialogue, punch combos per role and price tiers, and it also tracks
 * which inventory items are owned. Each loader reads a named table with LoadTextData and hands a
 * per-row callback to ParseTextData, and that callback fills the dictionaries declared elsewhere
 * in this partial class. LoadChapterInfoData loads scene, weekday and dialogue data first. It then
 * buffers and sorts the chapter_info rows before storing them by ID. Price tiers are lists picked
 * by a per-type purchase counter, and that counter is moved by AddCostTimes and SetCostTimes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public partial class CSDatabase
{
	#region LocalOnly
	// Chapter
	public ArrayList GetChapterData(CSDatabase.CSChapterType Type, int SubType)
	{
		// Collects every loaded chapter whose type and chapter number both match, in the
		// dictionary's enumeration order; the result is empty when nothing matches.
		ArrayList ar = new ArrayList();
		foreach (KeyValuePair<int,ChapterInfo> Pair in m_ChapterTable)
		{
			if (Pair.Value.m_Type == Type && Pair.Value.m_Chapter == SubType)
				ar.Add(Pair.Value);
		}

		return ar;
	}

	/// <summary>
	/// Same as the overload above, but it filters on type alone, so every chapter number and
	/// section of that type is returned.
	/// </summary>
	public ArrayList GetChapterData(CSDatabase.CSChapterType Type)
	{
		ArrayList ar = new ArrayList();
		foreach (KeyValuePair<int,ChapterInfo> Pair in m_ChapterTable)
		{
			if (Pair.Value.m_Type == Type)
				ar.Add(Pair.Value);
		}
		return ar;
	}

	/// <summary>
	/// Returns the first EliteBattle entry met while enumerating the chapter table, or null if none
	/// is loaded.
	/// </summary>
	public ChapterInfo GetFirstEliteBattleChapterData()
	{
		foreach (KeyValuePair<int,ChapterInfo> Pair in m_ChapterTable)
		{
			if (Pair.Value.m_Type == CSChapterType.EliteBattle)
			{
				return Pair.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads scene_info. The first column of each row is an ID whose leading four digits also carry
	/// type and chapter number.
	/// </summary>
	void LoadChapterData()
	{
		string text = LoadTextData("scene_info", string.Empty, true);
		
		ParseTextData(text,
		(fields) =>
		{
			ChapterData cd = new ChapterData();

			cd.m_ID = int.Parse(fields[0].ToString());
			cd.m_Name = CSLocalization.Get(fields[1]);
			cd.m_Description = CSLocalization.Get(fields[2]);
			cd.m_BG = fields[3];

			// For an ID of "0102", the first two characters give type 1 and the next two give
			// chapter 2. IDs shorter than four characters make Substring throw.
			string typeReader = fields[0].ToString().Substring(0, 2);

			cd.m_Type = (CSChapterType)int.Parse(typeReader);
			cd.m_Chapter = int.Parse(fields[0].Substring(2, 2));

			// If an ID appears twice, the later row replaces the earlier one rather than throwing.
			if (m_ChapterData.ContainsKey(cd.m_ID))
				m_ChapterData[cd.m_ID] = cd;
			else
				m_ChapterData.Add(cd.m_ID, cd);
		}
		);
	}
	
	
	/// <summary>
	/// 哪个开放日有哪些章节
	/// </summary>
	public List<DayOfWeek> GetChapterOpen(int type, int subType)
	{
		// Checks every weekday's list. A day is added once for each matching entry, so a duplicate
		// row for the same day shows that day twice.
		List<DayOfWeek> ret = new List<DayOfWeek>();
		foreach (KeyValuePair<DayOfWeek, List<WeekInfo>> weekOpenData in m_WeekOpenData)
		{
			foreach (WeekInfo weekInfo in weekOpenData.Value)
			{
				if (weekInfo.m_Type == type && weekInfo.m_SubType == subType)
				{
					ret.Add(weekOpenData.Key);
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// 加载周常章节数据
	/// </summary>
	void LoadWeekOpenData()
	{
		string text = LoadTextData("week_open_chapter_info", string.Empty, true);
		
		ParseTextData(text,
		(fields) =>
		{
			// The table numbers Sunday as 7, while System.DayOfWeek numbers it 0. Values 1 to 6
			// already line up with Monday to Saturday.
			int dayOfWeek = int.Parse(fields[0].ToString());
			if (dayOfWeek == 7)
			{
				dayOfWeek = 0;
			}
			
			DayOfWeek key = (DayOfWeek) dayOfWeek;
			if (!m_WeekOpenData.ContainsKey(key))
			{
				m_WeekOpenData.Add(key, new List<WeekInfo>());
			}

			// The scene ID packs type and subtype into its first four characters, so "0102" gives
			// type 1 and subtype 2.
			string weekSceneId = fields[1].ToString();
			WeekInfo wi = new WeekInfo
				{
					m_Type = int.Parse(weekSceneId.Substring(0, 2)),
					m_SubType = int.Parse(weekSceneId.Substring(2, 2))
				};
			m_WeekOpenData[key].Add(wi);
		}
		);
	}
	
	// 解析章节的关卡数据
	void LoadChapterInfoData()
	{
		// Scene, weekday and dialogue data load before the chapter rows. Chapter rows are buffered
		// in a local list so they can be sorted before they reach m_ChapterTable.
		LoadChapterData();

		LoadWeekOpenData();
		LoadChapterTalkData();
		ArrayList _ChapterTable = new ArrayList();
		
		string text = LoadTextData("chapter_info", string.Empty, true);
		
		ParseTextData(text,
		(fields) =>
		{
			ChapterInfo newChapter = new ChapterInfo();
			int i = 0;

			// ID
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					string chapterID = fields[i];
					newChapter.m_ID = int.Parse(chapterID);
					
					// The chapter ID is a digit string: two for type, two for chapter, two for
					// section and one for mode. So "0102033" gives type 1, chapter 2, section 3
					// and mode 3. The ID needs at least seven characters or Substring throws.
					newChapter.m_Type = (CSChapterType)int.Parse(chapterID.Substring(0, 2));
					newChapter.m_Chapter = int.Parse(chapterID.Substring(2, 2));
					newChapter.m_Section = int.Parse(chapterID.Substring(4, 2));
					newChapter.m_Mode = int.Parse(chapterID.Substring(6, 1));
					
					// For normal and dream chapters, AttachID is the ID less its mode digit. For
					// example, 102033 - 3 = 102030.
					if (newChapter.m_Type == CSChapterType.Noraml || newChapter.m_Type == CSChapterType.Dream)
						newChapter.m_AttachID = newChapter.m_ID - newChapter.m_Mode;
					else if (newChapter.m_Type == CSChapterType.EliteBattle)
					{
						// For elite battles, the two digits from position 5 become AttachID. Mode
						// is recomputed in groups of four: AttachID 1 to 4 gives 1, 5 to 8 gives
						// 2, and 9 to 12 gives 3. With "0301007", AttachID is 7 and mode is
						// (7-1)/4+1 = 2.
						newChapter.m_AttachID = int.Parse(chapterID.Substring(5, 2));
						// Ratio is 初级->中级->高级
						newChapter.m_Mode = (newChapter.m_AttachID - 1) / 4 + 1;
					}
				}
				else
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => ID");
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);
			
			// Name
			i = 1;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
					newChapter.m_Name = CSLocalization.Get(fields[i]);
				else
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => Name");
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// Round
			i = 2;
			if (fields.Length > i)
			{
				// int.TryParse sets the out field to 0 when it fails, so a bad value leaves a
				// round count of 0 as well as logging a warning.
				if (int.TryParse(fields[i], out newChapter.m_RoundCount) == false)
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => TimeLimit");
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// Exp for Crystal
			i = 3;
			if (fields.Length > i)
			{
	
				string error = "Error warn : Information is incorrect : [chapter_info] column for " + i + " => Hallroad's Exp";
				// GetIntData gets the error text to report, so each column's message names the
				// column it came from.
				newChapter.m_Exp_Hallroad = CSCommonFunctionScript.GetIntData(fields, i, error);
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);
			
			// Exp for Player
			i = 4;
			if (fields.Length > i)
			{
				string error = "Error warn : Information is incorrect : [chapter_info] column for " + i + " => Player's Exp";
				newChapter.m_Exp_Player = CSCommonFunctionScript.GetIntData(fields, i, error);

			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);
			
			// AP Need
			i = 5;
			if (fields.Length > i)
			{
				string error = "Error warn : Information is incorrect : [chapter_info] column for " + i + " => AP";
				newChapter.m_AP_Need = CSCommonFunctionScript.GetIntData(fields, i, error);
				
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			 // AP Fail Need
			i = 6;
			if (fields.Length > i)
			{
				string error = "Error warn : Information is incorrect : [chapter_info] column for " + i + " => AP for fail";
				newChapter.m_AP_Fail = CSCommonFunctionScript.GetIntData(fields, i, error);
					
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// Times
			i = 7;
			if (fields.Length > i)
			{
				string error = "Error warn : Information is incorrect : [chapter_info] column for " + i + " => Level can play's Times";
				newChapter.m_Times = CSCommonFunctionScript.GetIntData(fields, i, error);

			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// Reward
			i = 8;
			// This column is JSON. Its top-level keys are integers, each mapping to an object
			// keyed by reward ID. Each reward ID holds either a single object or an array of
			// objects, and any "amount" inside is read. The warning below fires both when the
			// column is missing and when it is empty.
			if (fields.Length > i && !string.IsNullOrEmpty(fields[i]))
			{				
				foreach (DictionaryEntry data in (Hashtable)MiniJSON.jsonDecode(fields[i]))
				{
					List<RewardInfo> rlist = new List<RewardInfo>();
					// Two top-level keys that parse to the same number, such as "1" and "01", make
					// Dictionary.Add throw.
					newChapter.m_Reward.Add(int.Parse(data.Key.ToString()), rlist);
					foreach (DictionaryEntry info in (Hashtable)data.Value)
					{
						// A single object gives one RewardInfo. The ArrayList branch below gives
						// one RewardInfo per array element, and all of them share the same reward
						// ID.
						if (info.Value.GetType().Name == "Hashtable" )
						{
							RewardInfo ri = new RewardInfo();
							rlist.Add(ri);
							DictionaryEntry temp1 = info;
							ri.m_ID = temp1.Key.ToString();
							
							foreach (DictionaryEntry ra in (Hashtable)info.Value)
							{
								DictionaryEntry temp2 = ra;
								if (temp2.Key.ToString() == "amount" )
								{
									DictionaryEntry temp3 = ra;
									// A missing or unparsable amount leaves m_Amount at 0.
									int.TryParse(temp3.Value.ToString(), out ri.m_Amount);
								}
							}
						}
						if(info.Value.GetType().Name == "ArrayList"  )
						{
							foreach (Hashtable ht in (ArrayList)info.Value)
							{
								RewardInfo ri = new RewardInfo();
								rlist.Add(ri);
								DictionaryEntry temp1 = info;
								ri.m_ID = temp1.Key.ToString();

								foreach (DictionaryEntry ra in ht)
								{
									DictionaryEntry temp2 = ra;
									if (temp2.Key.ToString() == "amount" )
									{
										DictionaryEntry temp3 = ra;
										int.TryParse(temp3.Value.ToString(), out ri.m_Amount);
									}
								}
							}
						}
					}
				}
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// NPC ID
			i = 9;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					newChapter.m_NPCID = fields[i];
					
				}
				else
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => NPCID");
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// NPC Type(Head Path)
			i = 10;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					newChapter.m_NPCType = fields[i];
				}
				else
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => NPCType");
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// Difficult
			i = 11;
			if (fields.Length > i)
			{
				// A failed float parse sets the difficulty to 0 as well as warning.
				if (float.TryParse(fields[i], out newChapter.m_NPCDifficult) == false)
					Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + i + " => NPCDifficult");
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// PosType
			i = 12;
			if (fields.Length > i)
			{
				if (int.TryParse(fields[i], out newChapter.m_PosType) == false)
					Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + i + " => m_PosType");
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);
			
			// gold
			i = 13;
			if (fields.Length > i)
			{
				if (float.TryParse(fields[i], out newChapter.m_Coin) == false)
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => m_Coin");
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// Floor Texture Out
			i = 14;
			// Floor textures and the icon are kept only when non-empty; an empty column here does
			// not warn.
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					newChapter.m_FloorTextureOut = fields[i];
				}
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// Floor Texture In
			i = 15;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
					newChapter.m_FloorTextureIn = fields[i];
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);
			
			// Unlock level
			i = 16;
			if (fields.Length > i)
			{
				if (int.TryParse(fields[i], out newChapter.m_UnlockLv) == false)
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => UnlockLv");
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// icon
			i = 17;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					newChapter.m_Icon = fields[i];
				}
			}
			else
				Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + i);

			// Description
			i = 18;
			// The description is optional: a missing or empty column is skipped without a warning.
			if (fields.Length > i && fields[i] != string.Empty)
			{
				newChapter.m_Description = CSLocalization.Get(fields[i]);
			}

			// RebirthCount
			i = 19;
			// The three rebirth columns warn on an empty or bad value but stay silent when the row
			// is too short.
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					if (int.TryParse(fields[i], out newChapter.m_RebirthCount) == false)
						Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + i + " => RebirthCount");
				}
				else
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => RebirthCount");
			}

			// RebirthMinTime
			i = 20;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					if (int.TryParse(fields[i], out newChapter.m_RebirthMinTime) == false)
						Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + i + " => RebirthMinTime");
				}
				else
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => RebirthMinTime");
			}

			// RebirthMaxTime
			i = 21;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					if (int.TryParse(fields[i], out newChapter.m_RebirthMaxTime) == false)
						Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + i + " => RebirthMaxTime");
				}
				else
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => RebirthMaxTime");
			}

			// Reward 2  （额外奖励）
			i = 22;
			// The extra rewards use the same JSON key scheme as column 8. Their entries are
			// appended to an existing list for the same key rather than replacing it. Every reward
			// value here must be an object, because there is no array branch.
			if (fields.Length > i && !string.IsNullOrEmpty(fields[i]))
			{
				foreach (DictionaryEntry data in (Hashtable)MiniJSON.jsonDecode(fields[i]))
				{
					List<RewardInfo> rlist = new List<RewardInfo>();
					int index = int.Parse(data.Key.ToString());
					if (!newChapter.m_Reward.ContainsKey(index))
					{
						newChapter.m_Reward.Add(index, rlist);
					}
					else
					{
						rlist = newChapter.m_Reward[index];
					}
					
					foreach (DictionaryEntry info in (Hashtable)data.Value)
					{
						RewardInfo ri = new RewardInfo();
						rlist.Add(ri);
						ri.m_ID = info.Key.ToString();
						
						foreach (DictionaryEntry ra in (Hashtable)info.Value)
						{
							if (ra.Key.ToString() == "amount" )
							{
								int.TryParse(ra.Value.ToString(), out ri.m_Amount);
							}
						}
					}
				}
			}
			
			// 关卡时间限制(\\ 60
		 	i = 23;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					if (float.TryParse(fields[i], out newChapter.m_RoundTimer) == false)
						Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + i + " => RoundTimer");
				}
				else
					Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + i + " => RoundTimer");
			}
			// A round timer of zero, whether it comes from an empty cell, a failed parse or a
			// missing column, falls back to 60.
			if (newChapter.m_RoundTimer == 0)
				newChapter.m_RoundTimer = 60;
			
		 	i = 24;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					// The condition columns are parsed quietly; a failed parse leaves 0.
					int.TryParse(fields[i], out newChapter.m_ConditionType);
				}
				
			}
			
			i = 25;
			if (fields.Length > i)
			{
				if (fields[i] != string.Empty)
				{
					int.TryParse(fields[i], out newChapter.m_ConditionValue);
				}
				
			}

		 	// Column 27 is copied raw, including when it is empty.
		 	i = 27;
		 	if (fields.Length > i) {
				newChapter.m_HeadgearId = fields[i];
		 	}
			_ChapterTable.Add(newChapter);
		}
		);

		// sort chapter by mode
		_ChapterTable.Sort(new ChapterDoingComparer());
		// Rows are stored after sorting. A duplicate chapter ID keeps whichever row the sort
		// placed last.
		foreach(ChapterInfo item in _ChapterTable)
		{
			if (m_ChapterTable.ContainsKey(item.m_ID))
				m_ChapterTable[item.m_ID] = item;
			else
				m_ChapterTable.Add(item.m_ID, item);
		}
	}

	/// <summary>
	/// Returns null when either the role or the chapter is unknown, so callers must check before
	/// iterating.
	/// </summary>
	public List<ChapterTalk> GetChapterTalkByID(string Role, int ID)
	{
		if (!m_ChapterTalkData.ContainsKey(Role))
			return null;

		if (!m_ChapterTalkData[Role].ContainsKey(ID))
			return null;

		return m_ChapterTalkData[Role][ID];
	}

	void LoadChapterTalkData()
	{
		string text = LoadTextData("chapter_talk_info", string.Empty, true);
		
		ParseTextData(text, 
		(fields) =>
		{
			// The table format is decided once, from the first row parsed. If column 1 parses as
			// an integer, each row names its role (mode 2); otherwise every row holds one text
			// column per role (mode 1). Later rows reuse that choice because the field is only set
			// while it is 0.
			if (s_ParseChapterTalkMode == 0)
			{
				int RoleID;
				if (int.TryParse(fields[1].ToString(), out RoleID))
					s_ParseChapterTalkMode = 2;//talk_info正式文件的mode
				else
					s_ParseChapterTalkMode = 1;//talk_info正式文件发布前的mode
			}
			if (s_ParseChapterTalkMode == 1)
				ParseChapterTalkOld(fields);
			else if (s_ParseChapterTalkMode == 2)
				ParseChapterTalkNew(fields);
		}
		);
	}

	void ParseChapterTalkOld(string[] fields)
	{
		// An empty chapter cell keeps the chapter ID from an earlier row, so several dialogue rows
		// can sit under one ID.
		if (fields[0] != string.Empty)
			s_TalkChapterID = int.Parse(fields[0].ToString());

		int Action = 0;
		if (fields[2] != string.Empty)
			Action = int.Parse(fields[2].ToString());

		int Face = 0;
		if (fields[3] != string.Empty)
			Face = int.Parse(fields[3].ToString());

		string TalkNPC = fields[4].ToString();

		int count = instance.GetRoleCount();

		// Role IDs are consecutive from 1100001, one per role counted by GetRoleCount. Role index
		// n reads its line from column 5+n; for example, the third role (n = 2) is 1100003 and
		// reads column 7.
		for (int index = 0; index < count; ++index)
		{
			s_TalkRoleID = (1100001 + index).ToString();//[玩家+剑圣]主角id
			
			string talk = string.Empty;
			// Player text is read only when the NPC column is empty. Otherwise the NPC line is
			// stored for every role.
			if (TalkNPC == string.Empty)
				talk = fields[5 + index].ToString();

			AddChapterTalkData(s_TalkRoleID, s_TalkChapterID, Action, Face, TalkNPC, talk, s_TalkRoleID);
		}
	}



	void ParseChapterTalkNew(string[] fields)
	{
		if (fields[0] != string.Empty)
			s_TalkChapterID = int.Parse(fields[0].ToString());

		// Like the chapter ID, an empty role cell keeps the role from an earlier row.
		if (fields[1] != string.Empty)
			s_TalkRoleID = fields[1].ToString();

		int Action = 0;
		if (fields[2] != string.Empty)
			Action = int.Parse(fields[2].ToString());

		int Face = 0;
		if (fields[3] != string.Empty)
			Face = int.Parse(fields[3].ToString());

		string TalkNPC = fields[4].ToString();

		string TalkRole = fields[5].ToString();

		string TalkRoleID = fields[6].ToString();

		AddChapterTalkData(s_TalkRoleID, s_TalkChapterID, Action, Face, TalkNPC, TalkRole, TalkRoleID);
	}

	void AddChapterTalkData(string RoleID, int ChapterID, int Action, int Face, string TalkNPC, string TalkRole, string TalkRoleID)
	{
		ChapterTalk ct = new ChapterTalk();
		ct.m_RoleID = RoleID;
		ct.m_ChapterID = ChapterID;
		ct.m_Action = Action;
		ct.m_Face = Face;
		ct.m_TalkRoleID = TalkRoleID;

		ct.m_TalkType = Talk_Type.NONE;
		// An NPC line takes priority and is tagged ENEMY. With no NPC line, a player line is
		// tagged PLAYER. When both are empty, the row is logged and dropped.
		if (TalkNPC == string.Empty)
		{
			if (TalkRole != string.Empty)
			{
				ct.m_TalkType = Talk_Type.PLAYER;
				ct.m_Talk = TalkRole;
			}
			else
			{
				Debug.Log("chapter_info error !! chapter:" + ChapterID);
				return;
			}
		}
		else
		{
			ct.m_TalkType = Talk_Type.ENEMY;
			ct.m_Talk = TalkNPC;
		}
		
		// Builds the two-level lookup on demand, so lines keep their table order within each role
		// and chapter.
		if (!m_ChapterTalkData.ContainsKey(ct.m_RoleID))
			m_ChapterTalkData.Add(ct.m_RoleID, new Dictionary<int, List<ChapterTalk>>());		// { RoleID, { ChapterID, List<ChapterTalk> } }
		
		if (!m_ChapterTalkData[ct.m_RoleID].ContainsKey(ct.m_ChapterID))
			m_ChapterTalkData[ct.m_RoleID].Add(ct.m_ChapterID, new List<ChapterTalk>());
		
		m_ChapterTalkData[ct.m_RoleID][ct.m_ChapterID].Add(ct);
	}
	#endregion

	#region Combie Data
	void LoadCombieData()
	{
		// Each row holds up to six command letters in columns 1 to 6 and its role in column 8. A
		// row with fewer than nine columns makes the index throw.
		string text = LoadTextData("combine_info", "UrlFile", true);
		
		ParseTextData(text, 
		(fields) =>
		{
			CSCombineData cd = new CSCombineData();
			cd.m_ID = int.Parse(fields[0]);

			for (int i = 1; i <= 6; ++i)
			{
				string FistType = fields[i];
				if (FistType != string.Empty)
				{
					// Only J, H and U map to punches. Empty cells and any other letter are
					// skipped, so a combo may be shorter than six.
					switch (FistType)
					{
					case "J": cd.m_Command.Add(FISTTYPE.JAB); break;
					case "H": cd.m_Command.Add(FISTTYPE.HOOK); break;
					case "U":	cd.m_Command.Add(FISTTYPE.UPPER); break;
					}
				}
			}

			cd.m_Role = fields[8];

			if (!m_CombineData.ContainsKey(cd.m_Role))
				m_CombineData.Add(cd.m_Role, new List<CSCombineData>());

			// Combos are grouped by role in row order; GetCombineDataByRoleID returns null for a
			// role with none.
			m_CombineData[cd.m_Role].Add(cd);
		}
		);
	}

	public List<CSCombineData> GetCombineDataByRoleID(string RoleID)
	{
		if (!m_CombineData.ContainsKey(RoleID))
			return null;

		return m_CombineData[RoleID];
	}
	#endregion

	#region Cost
	void LoadCostData()
	{
		// Creates an empty entry for cost types 0 to 19 before parsing, so the m_CostData[...]
		// lookups below find an entry for those types.
		for (int i = 0; i < 20; ++i)
			m_CostData.Add((CostType)i, new CSCost());

		string text = LoadTextData("price_info", string.Empty, true);
		ArrayList _Data = new ArrayList();

		ParseTextData(text,
		(fields) =>
		{
			// Each row is kept whole with its level so the rows can be sorted before any tier is
			// built.
			CSTempCostData TempData = new CSTempCostData();
			TempData.m_Lv = int.Parse(fields[0]);
			TempData.m_Value = fields;
			_Data.Add(TempData);
		}
		);

		// After sorting, each row adds one more tier to every cost type, so a list's index is that
		// type's tier number.
		_Data.Sort(new CostDoingComparer());

		foreach (CSTempCostData Data in _Data)
		{
			string[] fields = Data.m_Value;

			// AddValue adds a tier only when GetIntData returns something other than int.MaxValue.
			// A type therefore ends up with fewer tiers than there are rows when its column is
			// blank in some rows.
			AddValue(fields, 1, CostType.PVP_CD);
			AddValue(fields, 2, CostType.PVP_Times);
			
			// AP
			int AP_Cost = CSCommonFunctionScript.GetIntData(fields, 3, string.Empty);
			// The AP, training point, slot and exchange columns come in pairs: a cost column
			// followed by the amount received at that cost.
			if (AP_Cost != int.MaxValue)
			{
				CSCostData cModelData = new CSCostData();
				cModelData.m_Cost = AP_Cost;
				cModelData.m_Value = CSCommonFunctionScript.GetIntData(fields, 4, string.Empty);
				m_CostData[CostType.BuyAP].m_Value.Add(cModelData);
			}
			
			AddValue(fields, 5, CostType.ResetLevel);
			AddValue(fields, 6, CostType.PassLevel);
			
			// TP
			int TP_Cost = CSCommonFunctionScript.GetIntData(fields, 7, string.Empty);
			if (TP_Cost != int.MaxValue)
			{
				CSCostData cModelData = new CSCostData();
				cModelData.m_Cost = TP_Cost;
				cModelData.m_Value = CSCommonFunctionScript.GetIntData(fields, 8, string.Empty);
				m_CostData[CostType.TrainingPoint].m_Value.Add(cModelData);
			}
			
			AddValue(fields, 9, CostType.Lottery_Normal);
			AddValue(fields, 10, CostType.Lottery_Virtual);
			AddValue(fields, 11, CostType.Lottery_Choice);
			AddValue(fields, 12, CostType.StoreRefresh_Normal);
			AddValue(fields, 13, CostType.StoreRefresh_PVP);
			
			// Cost
			int Slot_Cost = CSCommonFunctionScript.GetIntData(fields, 14, string.Empty);
			if (Slot_Cost != int.MaxValue)
			{
				CSCostData cModelData = new CSCostData();
				cModelData.m_Cost = Slot_Cost;
				cModelData.m_Value = CSCommonFunctionScript.GetIntData(fields, 15, string.Empty);
				m_CostData[CostType.SlotRemove].m_Value.Add(cModelData);
			}
			
			// EXP
			int Exchange_Cost = CSCommonFunctionScript.GetIntData(fields, 16, string.Empty);
			if (Exchange_Cost != int.MaxValue)
			{
				CSCostData cModelData = new CSCostData();
				cModelData.m_Cost = Exchange_Cost;
				cModelData.m_Value = CSCommonFunctionScript.GetIntData(fields, 17, string.Empty);
				m_CostData[CostType.ChangeCoin].m_Value.Add(cModelData);
			}
			AddValue(fields, 18, CostType.TrainBasePointCost);
			AddValue(fields, 19, CostType.EquipQualityUp);
			AddValue(fields, 20, CostType.BuyBlood);

			AddValue(fields, 21, CostType.StoreRefresh_Elite);
			AddValue(fields, 22, CostType.EliteBattleReset);

			AddValue(fields, 23, CostType.PlusBuffGeneral);
			AddValue(fields, 24, CostType.PlusBuffVirtual);
		}
	}

	/// <summary>
	/// Adds a tier holding only a cost, for types that need no paired amount.
	/// </summary>
	void AddValue(string[] fields, int Index, CostType Type)
	{
		int Value = CSCommonFunctionScript.GetIntData(fields, Index, string.Empty);
		if (Value != int.MaxValue)
		{
			CSCostData cModelData = new CSCostData();
			cModelData.m_Cost = Value;
			m_CostData[Type].m_Value.Add(cModelData);
		}
	}

	/// <summary>
	/// Returns the whole tier list and counter for a type, or null for a type that was never
	/// created.
	/// </summary>
	public CSCost GetCost(CostType Type)
	{
		if (!m_CostData.ContainsKey(Type))
			return null;

		return m_CostData[Type];
	}

	/// <summary>
	/// Picks the tier at the type's current purchase count.
	/// </summary>
	public CSCostData GetCostData(CostType Type, bool IsReturnMax = true)
	{
		if (!m_CostData.ContainsKey(Type))
			return null;

		CSCost cModel = m_CostData[Type];
		return GetCostDataByIndex(Type, cModel.m_Times, IsReturnMax);
	}

	/// <summary>
	/// Past the last tier, the last tier is returned if IsReturnMax is true, otherwise null. For
	/// example, with 3 tiers, index 5 returns tier 2 or null. An empty list always returns null.
	/// </summary>
	public CSCostData GetCostDataByIndex(CostType Type, int Index, bool IsReturnMax = true)
	{
		if (!m_CostData.ContainsKey(Type))
			return null;

		CSCost cModel = m_CostData[Type];
		if (cModel.m_Value.Count == 0)
			return null;

		if (Index >= cModel.m_Value.Count)
		{
			if (IsReturnMax)
				return cModel.m_Value[cModel.m_Value.Count - 1];
			else
				return null;
		}

		return cModel.m_Value[Index];
	}

	/// <summary>
	/// Advances the purchase count that GetCostData uses, moving later lookups to the next tier.
	/// </summary>
	public void AddCostTimes(CostType Type)
	{
		if (m_CostData.ContainsKey(Type))
			m_CostData[Type].m_Times++;
	}

	/// <summary>
	/// Overwrites the purchase count directly, for example to restore it to a known value.
	/// </summary>
	public void SetCostTimes(CostType Type, int Times)
	{
		if (m_CostData.ContainsKey(Type))
			m_CostData[Type].m_Times = Times;
	}
	#endregion

	#region Inventory Own
	public void SetInventoryOwn(CSRespondData.Equip equip, bool add = true)
	{
		// The item must already exist in the inventory database; otherwise only a log line is
		// written.
		InventoryInfo info = GetInventoryInfoById(equip.id);
		if (info != null)
		{
			info.Set(equip);
			// Caps the level at the star maximum of the fragment the item is combined from, when
			// that fragment exists.
			FragmentInfo finfo = GetFragmentInfoById(info.m_CombineFrom);
			if (finfo != null)
			{
				if (info.m_lv > finfo.m_starMaxLv)
				{
					info.m_lv = finfo.m_starMaxLv;
				}
			}
			// Adding marks the item owned with amount 1 and registers the same shared object in
			// m_InventoryOwn, replacing any earlier entry.
			if(add)
			{
				info.Amount = 1;
				info.m_currentOwn = true;
				info.m_lv = equip.lv;
				if (!m_InventoryOwn.ContainsKey(info.m_id))
					m_InventoryOwn.Add(info.m_id, info);
				else
					m_InventoryOwn[info.m_id] = info;
			}
			else
			{
				// Removing clears ownership, buff properties and buff slots on the shared object
				// before dropping it from the owned map. An item that is not owned is only logged.
				if (m_InventoryOwn.ContainsKey(info.m_id))
				{
					info.Amount = 0;
					info.m_currentOwn = false;
					info.m_BuffProperty.init();
					info.m_BuffSlot.Clear();
					m_InventoryOwn.Remove(info.m_id);
				}
				else
				{
					Debug.Log(equip.id + "not own");
				}
			}
			
		}
		else
		{
			Debug.Log(equip.id + "not found");
		}
	}

	/// <summary>
	/// Only empties the owned map. The InventoryInfo objects keep their owned flags and amounts;
	/// ClearInventoryDatabase resets those.
	/// </summary>
	public void ClearInventoryOwn()
	{
		m_InventoryOwn.Clear();
	}

	public void ClearInventoryDatabase()
	{
		// Resets every item in every inventory table: level 0, quality 1, not owned, amount 0,
		// properties cleared.
		foreach (KeyValuePair<CSDatabase.InventoryType, CSDatabase.InventoryTable> invPair in m_inventoryDatabase)
		{
			foreach (KeyValuePair<String, CSDatabase.InventoryInfo> invInfoPair in invPair.Value)
			{
				invInfoPair.Value.m_lv = 0;
				invInfoPair.Value.Quality = 1;
				invInfoPair.Value.m_currentOwn = false;
				invInfoPair.Value.Amount = 0;
				invInfoPair.Value.Slot.Clear();
				// Refills the slot list with six empty strings rather than leaving it empty, so
				// code indexing slots 0 to 5 stays in range.
				for (int i = 0; i < 6; i++)
				{
					invInfoPair.Value.Slot.Add(string.Empty);
				}
				invInfoPair.Value.m_prop.Clear();
			}
		}
	}

	#endregion
}
