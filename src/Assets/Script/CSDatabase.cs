/*
 * Loads game configuration tables from tab-separated text and serves lookups over them through one
 * shared singleton. LoadText Data fetches each table's text, either from a cache file in
 * Application.temporaryCachePath or from Resources under Data/. ParseTextData splits the text into
 * rows and hands each row's fields to a loader callback, which fills a dictionary-style table.
 * LoadData clears a few tables and then runs the loaders in a fixed order. Queries then read these
 * tables: frame and rank names, chapters, channel versions, fragment checks, and type detection
 * from ID prefixes. ResetData swaps in a fresh object that keeps only the network list, so
 * LoadData has to run again after it.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Hashtable = System.Collections.Hashtable;
using ArrayList = System.Collections.ArrayList;
using Object = UnityEngine.Object;
public partial class CSDatabase
{
    /// <summary>
    /// Created by the static constructor and replaced by ResetData. Several instance methods below
    /// read through this property rather than through this, so they always consult the current
    /// singleton.
    /// </summary>
    public static CSDatabase instance {get; private set;}
    public static bool s_IsDataError = false;    // 讀取資料是否有異常
    /// <summary>
    /// The numeric values match the two-digit ID prefixes GetDataTypeById reads: "01" gives
    /// Equipment (1), "02" to "05" give Item through Fragment (2 to 5 by auto-increment), and "10",
    /// "11", "20", "50" and "60" give the explicitly numbered members.
    /// </summary>
    public enum DataType
    {
        None = -1,
        Equipment = 1,
        Item,
        Skill,
        Logistics,
        Fragment,
        Chapter = 10,
        Role = 11,
        NPC = 20,
        Blueprint = 50,
        RankItem = 60,
    }

    #region 裝備,物資,碎片 frame 資料
    /// <summary> 質量框 </summary>
    private Dictionary<int, string> m_FrameName = new Dictionary<int, string>();
    /// <summary>
    /// Fills the map on first access while it is still empty. Keys 0 to 6 are quality levels, and
    /// 99 is the extra key that GetFrameName substitutes for zero-owned equipment that has a
    /// blueprint.
    /// </summary>
    private Dictionary<int, string> FrameName
    {
        get
        {
            if (0 == m_FrameName.Count)
            {
                m_FrameName.Add(0, "item_frame_Gray");
                m_FrameName.Add(1, "item_frame_witer");
                m_FrameName.Add(2, "item_frame_green");
                m_FrameName.Add(3, "item_frame_blue");
                m_FrameName.Add(4, "item_frame_Purple");
                m_FrameName.Add(5, "item_frame_gold");
                m_FrameName.Add(6, "item_frame_red");
                m_FrameName.Add(99, "item_Frame_blueprint");
            }

            return m_FrameName;
        }
    }

    public string GetFrameName(int quality, CSDatabase.InventoryInfo inventoryInfo = null)
    {   
        // Zero-owned equipment with a registered blueprint switches to key 99 whatever its
        // quality. For example, quality 3 with Amount 0 and a non-null blueprint lookup yields the
        // 99 entry.
        if (inventoryInfo != null && inventoryInfo.Amount == 0 && instance.GetItemOfBlueprintByEquipId(inventoryInfo.m_id) != null)
        {
            quality = 99;
        }

        // An unknown quality such as 7 or -1 returns an empty string instead of throwing
        // KeyNotFoundException.
        if (false == instance.FrameName.ContainsKey(quality))
        {
            return string.Empty;
        }
        
        return instance.FrameName[quality];
    }

    public string GetRareName(string rare)
    {
        // A null rare becomes empty, so the result is just the prefix. Otherwise the value is
        // upper-cased, e.g. "sr" becomes "level_word_SR".
        if (null == rare)
        {
            rare = string.Empty;
        }

        return "level_word_" + rare.ToUpper();
    }
    #endregion

    #region
    public Dictionary<ActivityType, CSActivityTypeData> m_ActivityTypeData = new Dictionary<ActivityType, CSActivityTypeData>();
    /// <summary>
    /// Reads the ActivityType table from the Local folder. It uses columns 0 and 2 to 10 and
    /// ignores column 1.
    /// </summary>
    private void LoadActivityTypeData()
    {
        string Text = LoadTextData("ActivityType", "Local");
        ParseTextData(Text, (fields) =>
        {
            CSActivityTypeData _Data = new CSActivityTypeData();
            _Data.m_ID = CSCommonFunctionScript.GetIntData(fields, 0);
            _Data.m_ShowReward = CSCommonFunctionScript.GetStringData(fields, 2);
            _Data.m_ShowBar = CSCommonFunctionScript.GetStringData(fields, 3);
            _Data.m_GetButton = CSCommonFunctionScript.GetIntData(fields,4);
            _Data.m_Interface = CSCommonFunctionScript.GetStringData(fields,5);
            _Data.m_Open = CSCommonFunctionScript.GetIntData(fields, 6);
            _Data.m_Icon = CSCommonFunctionScript.GetStringData(fields, 7);
            string TypeName = CSCommonFunctionScript.GetStringData(fields, 8);
            // Columns 8 and 9 hold enum member names for Enum.Parse, which is case-sensitive and
            // throws ArgumentException on an unknown name. An empty cell maps to None.
            if (TypeName != string.Empty)
                _Data.m_Type = (ActivityType)Enum.Parse(typeof(ActivityType), TypeName);
            else
                _Data.m_Type = ActivityType.None;

            TypeName = CSCommonFunctionScript.GetStringData(fields, 9);
            if (TypeName != string.Empty)
                _Data.m_LockType = (LockType)Enum.Parse(typeof(LockType), TypeName);
            else
                _Data.m_LockType = LockType.None;
            _Data.m_InterfaceSubType = CSCommonFunctionScript.GetStringData(fields, 10);
            // The key is the numeric ID cast to ActivityType, so column 0 must equal the enum's
            // value. Dictionary.Add throws on a repeated ID, which is why LoadData clears this
            // dictionary before reloading.
            m_ActivityTypeData.Add((ActivityType)_Data.m_ID, _Data);
        });
    }

    public CSActivityTypeData GetActivityTypeData(ActivityType Type)
    {
        // A missing type is logged and returns null, so callers must null-check.
        if (!m_ActivityTypeData.ContainsKey(Type))
        {
            Debug.Log("GetActivityTypeData can not found " + Type.ToString());
            return null;
        }
        return m_ActivityTypeData[Type];
    }
    #endregion

    #region 其他處理函數
    /// <summary>
    /// Collapses a detailed type code into the base of its band for five ranges: 400–499, 500–599,
    /// 600–699, 900–999 and 1000–1099. For example, 512 becomes 500. Any other value, such as 350,
    /// 700 or 1100, is returned unchanged.
    /// </summary>
    public static int OriginalTypeToType(int type)
    {
        int result = type;

        if ((500 <= type) && (type <= 599))
        {
            result = 500;
        }
        else if ((400 <= type) && (type <= 499))
        {
            result = 400;
        }
        else if ((600 <= type) && (type <= 699))
        {
            result = 600;
        }
        else if ((1000 <= type) && (type <= 1099))
        {
            result = 1000;
        }
        else if ((900 <= type) && (type <= 999))
        {
            result = 900;
        }

        return result;
    }
    #endregion
    #region 屬性點初始化
    private AttributeCostTable m_attributePointCostTable = new AttributeCostTable();
    /// <summary>
    /// Reads attribute_point_cost from the UrlFile folder. Each row's column 0 is the key value and
    /// column 1 its cost.
    /// </summary>
    private void LoadAttributePointCostData()
    {
        string Text = LoadTextData("attribute_point_cost","UrlFile");
        ParseTextData(Text, (fields) => {
            // Rows with fewer than two fields are logged and skipped instead of indexing past the
            // array.
            if (fields.Length < 2)
            {
                Debug.Log("There are not enough fields in attribute_point_cost");
                return;
            }
            AttributePointCost tAttributePointCostInfo = new AttributePointCost();

            // int.Parse throws FormatException on a non-numeric cell, which aborts the rest of the
            // parse.
            tAttributePointCostInfo.m_value = int.Parse(fields[0].ToString());
            tAttributePointCostInfo.m_cost = int.Parse(fields[1].ToString());


            m_attributePointCostTable.Add(tAttributePointCostInfo.m_value, tAttributePointCostInfo);
        });
    }
    public int GetCostByValue(int Value)
    {
        if (!m_attributePointCostTable.ContainsKey(Value)) {
            // An unknown value returns int.MaxValue, which no other int cost exceeds, instead of
            // throwing.
            return int.MaxValue;
        }
        return m_attributePointCostTable[Value].m_cost;
    }
    #endregion
    #region 獲得最新Version
    private ChannelVersionTable m_ChannelVersionTable = new ChannelVersionTable();
    public void InitChannelVersionData()
    {
        // Passing IsCheck false bypasses the internal-data setting. The cache file is therefore
        // always preferred, and Resources is used only when that file is missing.
        string Text = LoadTextData("channelVersion", "Setting", false);
        ParseTextData(Text, (fields) =>{
            CSChannelData _Data = new CSChannelData();
            // int.TryParse writes 0 when the cell is not a number, so such a row lands on channel
            // 0, the fallback row the getters below use.
            int.TryParse(fields[0], out _Data.m_ID);
            _Data.m_Version = fields[1];

            Debug.LogError("_Data.m_Version" + _Data.m_Version);

            // Columns 0 to 2 must be present. Columns 3 to 6 are optional, and only the network
            // file name gets a default, "network_info", when its column is absent.
            _Data.m_DownloadURL = fields[2];
            if (fields.Length > 3)
                _Data.m_FiveStarURL = fields[3];
            if (fields.Length > 4)
                _Data.m_TucaoURL = fields[4];
            if (fields.Length > 5)
                _Data.m_NetworkFileName = fields[5];
            else
                _Data.m_NetworkFileName = "network_info";
			if (fields.Length > 6)
                int.TryParse(fields[6], out _Data.m_IapType);
            
            // Only the first row for a given channel ID is kept, and later duplicates are ignored.
            if (!m_ChannelVersionTable.ContainsKey(_Data.m_ID)) 
            {
                m_ChannelVersionTable.Add(_Data.m_ID, _Data);
            }
        });

    }
    /// <summary>
    /// Lookup order is the exact channel, then the channel 0 row as the shared default, then the
    /// literal "1.0.0". For example, channel 7 with no row while a 0 row exists returns row 0's
    /// version.
    /// </summary>
    public string GetVersionByChannel(int channel)
    {
        if (m_ChannelVersionTable.ContainsKey(channel))
        {
            return m_ChannelVersionTable[channel].m_Version;
        }

        if (m_ChannelVersionTable.ContainsKey(0))
        {
            return m_ChannelVersionTable[0].m_Version;
        }
        
        return "1.0.0";
    }
    /// <summary>
    /// Uses the same exact-then-channel-0 fallback as GetVersionByChannel, ending in an empty
    /// string.
    /// </summary>
    public string GetDownloadUrlByChannel(int channel)
    {
        if (m_ChannelVersionTable.ContainsKey(channel))
        {
            return m_ChannelVersionTable[channel].m_DownloadURL;
        }

        if (m_ChannelVersionTable.ContainsKey(0))
        {
            return m_ChannelVersionTable[0].m_DownloadURL;
        }

        return string.Empty;
    }
    /// <summary>
    /// Uses the exact channel, then channel 0, then an empty string.
    /// </summary>
    public string GetFiveStartUrlByChannel(int channel)
    {
        if (m_ChannelVersionTable.ContainsKey(channel))
        {
            return m_ChannelVersionTable[channel].m_FiveStarURL;
        }

        if (m_ChannelVersionTable.ContainsKey(0))
        {
            return m_ChannelVersionTable[0].m_FiveStarURL;
        }

        return string.Empty;
    }
    /// <summary>
    /// Uses the exact channel, then channel 0, then an empty string.
    /// </summary>
    public string GetTucaoUrlByChannel(int channel)
    {
        if (m_ChannelVersionTable.ContainsKey(channel))
        {
            return m_ChannelVersionTable[channel].m_TucaoURL;
        }

        if (m_ChannelVersionTable.ContainsKey(0))
        {
            return m_ChannelVersionTable[0].m_TucaoURL;
        }
        return string.Empty;
    }
    /// <summary>
    /// Uses the exact channel, then channel 0, then an empty string. This is distinct from the
    /// "network_info" default set while parsing.
    /// </summary>
    public string GetNetworkFileNameByChannel(int channel)
    {
        if (m_ChannelVersionTable.ContainsKey(channel))
        {
            return m_ChannelVersionTable[channel].m_NetworkFileName;
        }

        if (m_ChannelVersionTable.ContainsKey(0))
        {
            return m_ChannelVersionTable[0].m_NetworkFileName;
        }
        return string.Empty;
    }
	/// <summary>
	/// Uses the exact channel, then channel 0, and finally -1 when neither row exists.
	/// </summary>
	public int GetIapTypeByChannel(int channel)
    {
        if (m_ChannelVersionTable.ContainsKey(channel))
        {
            return m_ChannelVersionTable[channel].m_IapType;
        }

        if (m_ChannelVersionTable.ContainsKey(0))
        {
            return m_ChannelVersionTable[0].m_IapType;
        }
        return -1;
    }
    #endregion
    #region 劇情章節初始化
    ChapterTable m_ChapterTable = new ChapterTable();
    /// <summary>
    /// Returns the live table, not a copy, so callers' changes affect every other lookup here.
    /// </summary>
    public ChapterTable GetChapterTable()
    {
        return m_ChapterTable;
    }
    public ChapterInfo GetChapterInfoById(int id)
    {
        if (m_ChapterTable.ContainsKey(id)) 
        {
            return m_ChapterTable[id];
        }
        return null;
    }

    /// <summary>
    /// A linear scan that returns the first entry, in the table's enumeration order, matching both
    /// the NPC ID and the chapter type. It returns null if none matches.
    /// </summary>
    public ChapterInfo GetChapterInfoByNpcId(string npcId, CSChapterType type)
    {
        foreach (KeyValuePair<int, ChapterInfo> _ChapterInfo in m_ChapterTable)
        {
            if ((_ChapterInfo.Value.m_NPCID == npcId) && (_ChapterInfo.Value.m_Type == type))
            {
                return _ChapterInfo.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Expects id to be in the table. It returns the first enumerated entry with the same type,
    /// chapter and mode and a larger section. That is the immediate next section only when entries
    /// enumerate in ascending section order.
    /// </summary>
    public ChapterInfo GetNextSection(int id)
    {
        ChapterInfo TargetChapierInfo = GetChapterInfoById(id);
        foreach (KeyValuePair<int, ChapterInfo> _ChapterInfo in m_ChapterTable)
        {
            if((_ChapterInfo.Value.m_Type == TargetChapierInfo.m_Type) &&
               (_ChapterInfo.Value.m_Chapter == TargetChapierInfo.m_Chapter) &&
               (_ChapterInfo.Value.m_Mode == TargetChapierInfo.m_Mode) &&
               (_ChapterInfo.Value.m_Section > TargetChapierInfo.m_Section))
            {
                return _ChapterInfo.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Wipes per-player progress on every chapter: the daily count, the three evaluation slots, and
    /// the elite role, NPC and player info. m_Evaluate must have at least three elements. Unlike
    /// ResetDailyChapterData, it leaves m_DayResetTimes alone.
    /// </summary>
    public void ClearChapterData()
    {
        foreach (KeyValuePair<int, ChapterInfo> _ChapterInfo in m_ChapterTable)
        {
            _ChapterInfo.Value.m_DayAccTimes = 0;
            _ChapterInfo.Value.m_Evaluate[0] = 0;
            _ChapterInfo.Value.m_Evaluate[1] = 0;
            _ChapterInfo.Value.m_Evaluate[2] = 0;
            _ChapterInfo.Value.m_EliteRoleID = string.Empty;
            _ChapterInfo.Value.m_EliteNpcInfo = null;
            _ChapterInfo.Value.m_ElitePlayerInfo = null;
        }
    }

    public void ResetDailyChapterData() 
    {
        foreach(KeyValuePair<int,ChapterInfo> _ChapterInfo in m_ChapterTable){
            // Only chapters of type Noraml in mode 1 have their daily counters zeroed. Every other
            // type and mode keeps its values.
            if(_ChapterInfo.Value.m_Type == CSChapterType.Noraml && _ChapterInfo.Value.m_Mode ==1){
                _ChapterInfo.Value.m_DayAccTimes = 0;
                _ChapterInfo.Value.m_DayResetTimes = 0;                    
            }
        }
    }

    /// <summary>
    /// Collects matches in the table's enumeration order. GetChapterFirstInfo and
    /// GetChapterLastInfo take the first and last elements of this list, so their result depends on
    /// that order.
    /// </summary>
    public ArrayList GetAllChapterInfoById(CSChapterType type,int chapter,int mode)
    {
        ArrayList mArray = new ArrayList();
        foreach (KeyValuePair<int, ChapterInfo> _ChapterInfo in m_ChapterTable)
        {
            if (_ChapterInfo.Value.m_Type == type && _ChapterInfo.Value.m_Chapter == chapter && _ChapterInfo.Value.m_Mode == mode)
            {
                mArray.Add(_ChapterInfo.Value);
            }
        }
        return mArray;
    }

    /// <summary>
    /// Among chapters sharing the target's type and mode, returns the one with the largest ID below
    /// the target's. The chapter number is not compared, so the result can come from an earlier
    /// chapter. For example, IDs 100, 110 and 120 with target 120 return 110, and the lowest ID
    /// returns null. The target ID is expected to exist.
    /// </summary>
    public ChapterInfo GetLessThenChapterInfo(int ID)
    {
        ChapterInfo target = GetChapterInfoById(ID);
        ChapterInfo info = null;
        foreach (KeyValuePair<int, ChapterInfo> _ChapterInfo in m_ChapterTable)
        {
            if (_ChapterInfo.Value.m_Type == target.m_Type &&  _ChapterInfo.Value.m_Mode == target.m_Mode)
            {
                if (_ChapterInfo.Value.m_ID < target.m_ID)
                {
                    // The first qualifying entry seeds info. Later ones replace it only when their
                    // ID is larger, which keeps the closest lower ID.
                    if (info == null)
                    {
                        info = _ChapterInfo.Value;
                        continue;
                    }
                    else
                    {
                        if (_ChapterInfo.Value.m_ID > info.m_ID)
                        {
                            info = _ChapterInfo.Value;
                        }
                    }
                }
            }
        }
        return info;
    }
    /// <summary>
    /// Returns the first element of the filtered list, or null when no section matches.
    /// </summary>
    public ChapterInfo GetChapterFirstInfo(CSChapterType type, int chapter, int mode)
    {
        ArrayList mArray = GetAllChapterInfoById(type, chapter, mode);
        if (mArray.Count > 0)
        {
            return mArray[0] as ChapterInfo;
        }
        else
        { 
            return null;
        }
    }
    /// <summary>
    /// Returns the last element of the filtered list, or null when no section matches.
    /// </summary>
    public ChapterInfo GetChapterLastInfo(CSChapterType type, int chapter, int mode)
    {
        ArrayList mArray = GetAllChapterInfoById(type, chapter,mode);
        if (mArray.Count > 0)
        {
            return mArray[mArray.Count - 1] as ChapterInfo;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Unlike the three-argument overload, this ignores mode and picks by the largest m_ID rather
    /// than by list position. The first match is assigned and then compared with itself, which
    /// leaves it unchanged.
    /// </summary>
    public ChapterInfo GetChapterLastInfo(CSChapterType type, int chapter)
    {
        ChapterInfo info = null;
        foreach (KeyValuePair<int, ChapterInfo> _ChapterInfo in m_ChapterTable)
        {
            if (_ChapterInfo.Value.m_Type == type && _ChapterInfo.Value.m_Chapter == chapter)
            {
                if(info == null)
                {
                    info = _ChapterInfo.Value;
                }
                if(info.m_ID < _ChapterInfo.Value.m_ID)
                {
                    info = _ChapterInfo.Value;
                }
            }
        }
        return info;
    }

    /// <summary>
    /// Rebuilds a chapter ID by positional arithmetic: mode + section×10 + chapter×1000 +
    /// type×100000. For example, type 1, chapter 2, section 3 and mode 1 give 1 + 30 + 2000 +
    /// 100000 = 102031. Fields overlap unless mode &lt; 10, section &lt; 100 and chapter &lt; 100.
    /// </summary>
    public ChapterInfo GetChapterInfo(CSChapterType type, int chapter, int section, int mode)
    {
        int _id = mode;
        _id += section * 10;
        _id += chapter * 1000;

        _id += (int)type * 100000;
        return GetChapterInfoById(_id);
    }
    /// <summary>
    /// Flattens every reward list under the chapter's m_Reward keys into one list, in the order
    /// m_Reward enumerates. An unknown ID yields an empty list, never null.
    /// </summary>
    public List<RewardInfo> GetChapterRewardOfIconById(int id)
    {
        List<RewardInfo> Result = new List<RewardInfo>();
        if(m_ChapterTable.ContainsKey(id))
        {
            foreach (KeyValuePair<int, List<RewardInfo>> Data in m_ChapterTable[id].m_Reward)
            {
                 foreach(RewardInfo _Data in Data.Value)
                 {
                     Result.Add(_Data);
                 }
            }
        }
        return Result;
    }
    /// <summary>
    /// Builds the same flattened content as GetChapterRewardOfIconById, returned as an untyped
    /// ArrayList.
    /// </summary>
    public ArrayList GetArrayChapterRewardOfIconById(int id)
    {
        ArrayList Array = new ArrayList();
        if (m_ChapterTable.ContainsKey(id))
        {
            foreach (KeyValuePair<int, List<RewardInfo>> Data in m_ChapterTable[id].m_Reward)
            {
                foreach (RewardInfo _Data in Data.Value)
                {
                    Array.Add(_Data);
                }
            }
        }
        return Array;
    }
    #endregion
    #region CSDataManager相關
    public CSNetwork NowNetwork { 
        get { return m_NowNetwork; }
        set { m_NowNetwork = value; }
    }
    private CSNetwork m_NowNetwork;
    #region 劇情章節（劇情章節、精英章節、噩夢章節) 快取array 參數
    private ChapterDataTable m_ChapterData = new ChapterDataTable();
    private Dictionary<DayOfWeek, List<WeekInfo>> m_WeekOpenData = new Dictionary<DayOfWeek, List<WeekInfo>>();
    public ChapterData GetChapterData(int id)
    {
        if (!m_ChapterData.ContainsKey(id)) return null;
        return m_ChapterData[id];
    }
    #endregion
    #region 解析聊天檔案
    /// <summary>
    /// This field and the other static parse fields are shared across instances, so they keep their
    /// values when ResetData swaps in a new object.
    /// </summary>
    private static int s_TalkChapterID = 0;
    private static string s_TalkRoleID = string.Empty;
    private static int s_ParseChapterTalkMode = 0;
    private Dictionary<string, Dictionary<int, List<ChapterTalk>>> m_ChapterTalkData = new Dictionary<string, Dictionary<int, List<ChapterTalk>>>();
    private string m_ChapterTalkFilePath = string.Empty;

    #endregion
    #region CostType
    /// <summary>
    /// Cost類型
    /// </summary>
    public Dictionary<CostType, CSCost> m_CostData = new Dictionary<CostType, CSCost>();
    #endregion
    #region Combine
    public Dictionary<string, List<CSCombineData>> m_CombineData = new Dictionary<string, List<CSCombineData>>();
    private Dictionary<string, int> m_CurrentNeedMaterial;
    #endregion
    #region inventory相關
    private InventoryDatabase m_inventoryDatabase = new InventoryDatabase();
    private InventoryOwn m_InventoryOwn = new InventoryOwn();

    #endregion
    #region EventData
    private EventTimeTable m_eventTimeTable = new EventTimeTable();
    #endregion
    #region exp相關
    public Dictionary<int, CSExp> m_ExpData = new Dictionary<int, CSExp>();
    private int m_MaxLevel = 0;
    #endregion
    #region fragment 相關
    private FragmentTable m_fragmentTable = new FragmentTable(); 
    #endregion
    #region invite
    private CSInviteData m_SelfInviteData;
    public CSInviteData SelfInviteData { get { return m_SelfInviteData; } }
    private List<CSInviteData> m_InviteData = new List<CSInviteData>();
    #endregion
    #region Item相關
    private ItemTable m_itemTable = new ItemTable();
    #endregion
    #region Logisitics相關
    public bool m_LoadLogisticsInfoSuccess = false;
    private LogisticsDatabase m_logisticsDatabase = new LogisticsDatabase();
    private LogisticsOwn m_logisticsOwn = new LogisticsOwn();

    #endregion
    #region 符文相關
    public bool m_LoadEquipInfoSuccess = false;
    #endregion
    #region Message相關
    private MessageTable m_messageTable = new MessageTable();
    #endregion
    #region Mission相關
    private MissionTable m_MissionTable = new MissionTable();
    Dictionary<string, MissionTypePic> m_MissionTypePicTable = new Dictionary<string, MissionTypePic>();
    #endregion
    #region NPC相關
    private List<string> m_NpcEquip_Gloves = new List<string>();
    private List<string> m_NpcEquip_Shoes = new List<string>();
    private List<string> m_NpcEquip_Bikini = new List<string>();
    private NpcTable m_npcTable = new NpcTable();
    #endregion
    #region Network相關
    private List<CSNetwork> m_Network = new List<CSNetwork>();
    private List<CSNetwork> m_NetworkOrder = new List<CSNetwork>();//配合策畫需求 增加關卡開啟順序
    #endregion
    #region Pvp獎勵相關
    public List<CSPvpReward> m_PvpRewardData = new List<CSPvpReward>();
    #endregion
    #region Role相關
    private RoleTable m_roleTable = new RoleTable();
    private Dictionary<CSRoleInteractiveType, List<CSRoleInteractive>> m_RoleInteractive = new Dictionary<CSRoleInteractiveType, List<CSRoleInteractive>>();
    /// <summary>
    /// Static like the talk-parse fields, so it persists across ResetData.
    /// </summary>
    private static int s_ParseRoleInteractiveMode = 0;
    #endregion
    #region Skill相關
    private SkillTable m_skillTable = new SkillTable();
    private Dictionary<int, SkillEffectType> m_effectDescription = new Dictionary<int, SkillEffectType>();
    private SkillPointCostTable m_skillPointCostTable = new SkillPointCostTable();
    private LevelUpSkillCostTable m_LevelUpSkillCostTable = new LevelUpSkillCostTable();
	#endregion
	#region Story相關
    private Dictionary<string, RoleStoryContent> m_RoleStoryContent = new Dictionary<string, RoleStoryContent>();
    /// <summary>
    /// These story parse fields are static and outlive the instance that ResetData replaces.
    /// </summary>
    private static int s_StoryChapterID = 0;
    private static int s_StoryShowTime = 0;
    private static string s_StoryRoleAudio = string.Empty;
    #endregion
    #region Suit相關
    private SuitTable m_suitTable = new SuitTable();
    private SuitSkill m_suitSkill = new SuitSkill(); 
    #endregion
    #region 新手教學以及功能解放
    public Dictionary<string, CSTutorialAndLock> m_TutorialAndLocData = new Dictionary<string, CSTutorialAndLock>();
    /// <summary> 新手教學 對象帥哥ID</summary>
    public static string s_TutorialNPC = "2009999";
    #endregion
    #endregion
    #region VIP 
    public List<CSVIP> m_VipData = new List<CSVIP>();
    #endregion
    /// <summary>
    /// Private, so only the static constructor and ResetData create instances. It prepares the
    /// inventory and logistics databases up front. Every other table stays empty until LoadData
    /// runs.
    /// </summary>
    private CSDatabase()
    {
        CreateInventoryDatabase();
        CreateLogisticsDatabase();
    }

    /// <summary>
    /// Builds the replacement object and copies the current network list into it before reassigning
    /// instance. That order matters because the copy reads from the old object. Everything else
    /// loaded before is dropped.
    /// </summary>
    public static void ResetData()
    {
        CSDatabase _Database = new CSDatabase();
        _Database.CloneNetwork(instance.GetNetworkList(true));
        instance = _Database;
    }

    /// <summary>
    /// Runs before the first access to any static member, so instance is never null when the class
    /// is first used.
    /// </summary>
    static CSDatabase()
    {
        instance = new CSDatabase();
    }
    #region PreLoad & LoadData
    /// <summary>
    /// Loads the role and message tables. LoadData also calls this, so a full load repeats both.
    /// </summary>
    public void PreInit()
    {
        LoadRoleInfoData();
        LoadMessageInfoData();
	}
    /// <summary>
    /// Only the exp, max-level, cost, tutorial/lock and activity-type tables are cleared here.
    /// Localization strings are reinitialized before any table loads. The avatar module is
    /// initialized last, after every table is filled.
    /// </summary>
    public void LoadData()
    {
        Debug.Log(">>>>>>>");
        m_ExpData.Clear();
        m_MaxLevel = 0;
        m_CostData.Clear();
        m_TutorialAndLocData.Clear();
        m_ActivityTypeData.Clear();
        CSLocalization.instance.ReInitStringTable();
        PreInit();
        LoadEquipInfoData();                    //注意：LoadEquipInfoData必须在LoadChapterInfoData之前调用
        LoadChapterInfoData();
        LoadSkillInfoData();
        LoadSkillPointCostData();
        LoadItemInfoData();
        LoadNpcInfoData();
        LoadFragmentInfoData();
        LoadLevelUpSkillCostData();
        LoadExpData();
        LoadMissionData();  
        LoadSuitInfoData();
        LoadLogisticsInfoData();
        LoadCostData();
        LoadPVP_RewardData();
        LoadTutorialAndLockData();
        LoadRoleInteractiveData();
        LoadEventTimeList();
        LoadActivityTypeData();
        LoadVipData();
        LoadInviteData();
        LoadCombieData();
        LoadStoryData();
        CSReadAvatarModule.s_instance.Init();
    }
    /// <summary>
    /// Walks every NPC's equipment IDs and collects one report line for each ID missing from the
    /// inventory tables, or whose model prefab is absent under Resources Prefab/Avatar. It logs a
    /// single warning with all the lines, which is empty when everything resolves.
    /// </summary>
    private void TestNpcEquip()
    {
        string report = string.Empty;
        foreach(KeyValuePair<string, NpcInfo> npcPair in CSDatabase.instance.GetNpcTable())
        {
            foreach(string equipId in npcPair.Value.m_equipIn)
            {
                // Skips empty and null slots, since an NPC can leave equipment positions unused.
                if (equipId != string.Empty && equipId != null)
                {
                   InventoryInfo equipInfo = CSDatabase.instance.GetInventoryInfoById(equipId);
                   if (equipInfo == null)
                   {
                       report += (npcPair.Value.m_id + " equit:" + equipId + " 裝備資訊不存在\n");
                   }
                   else
                   {
                       GameObject model = UnityEngine.Resources.Load("Prefab/Avatar/" + equipInfo.m_model, typeof(GameObject)) as GameObject;
                       if (model == null)
                       {
                           report += ("NPC ID:" + npcPair.Value.m_id + " equit:" + equipId + " model:" + equipInfo.m_model + " 裝備model不存在\n");
                       }
                   }
                }
            }
        }
        Debug.LogWarning(report);
    }
    #endregion
    #region 工具
    #region 設置裝備相關資料
    /// <summary>
    /// Classifies an icon name by its first eight characters. The "UI_CH00H" group is split again
    /// on nine characters into accessory ("UI_CH00HA") or hair. Names shorter than eight
    /// characters, or an "UI_CH00H" name shorter than nine, make Substring throw
    /// ArgumentOutOfRangeException. An unrecognized prefix returns EquipOrder.Max.
    /// </summary>
    public EquipOrder GetEquipOrderByIcon(string iconName)
    {
        switch (iconName.Substring(0, 8))
        {
            case "UI_CH00H":
                {
                    if ("UI_CH00HA" == iconName.Substring(0, 9))
                    {
                        return EquipOrder.Accessory;
                    }
                    else
                    {
                        return EquipOrder.Hair;
                    }
                }
            case "UI_CH00B":
                return EquipOrder.Bikini;
            case "UI_CH00G":
                return EquipOrder.Gloves;
            case "UI_CH00S":
                return EquipOrder.Shoes;
               case "UI_CH00A":
                return EquipOrder.Waist;
            default:
                return EquipOrder.Max;
        }
    }

   /// <summary>
   /// Each returned default icon maps back to the same order through GetEquipOrderByIcon. For
   /// example, "UI_CH00A001" has the eight-character prefix "UI_CH00A" and gives Waist, and
   /// "UI_CH00H0" fails the nine-character accessory test and gives Hair.
   /// </summary>
   public string GetDefaultIconByEquipOrder(EquipOrder order)
    {
        switch (order)
        {
            case EquipOrder.Hair:
                return "UI_CH00H0";
            case EquipOrder.Bikini:
                return "UI_CH00B0";
            case EquipOrder.Gloves:
                return "UI_CH00G0";
            case EquipOrder.Shoes:
                return "UI_CH00S0";
            case EquipOrder.Waist:
                return "UI_CH00A001";
            case EquipOrder.Accessory:
                return "UI_CH00HA";
            default:
                return string.Empty;
        }
    }
    #endregion
    #region 身份判斷
    /// <summary>
	/// 解析道具身份(根据ID解析)
	/// </summary>
    public EquipOrder GetEquipOrderById(string id)
		{
			// Null, empty and "0" return Max without calling Substring. Any other ID must have at
			// least four characters. In this prefix scheme 0104 is Waist and 0105 is Shoes, and
			// unmatched prefixes also fall through to Max.
			if (!string.IsNullOrEmpty(id) && id !="0")
			{
				switch (id.Substring(0, 4)) 
				{
					case "0101":
						return EquipOrder.Hair;
					case "0102":
						return EquipOrder.Bikini;
					case "0103":
						return EquipOrder.Gloves;
					case "0104":
						return EquipOrder.Waist;
					case "0105":
						return EquipOrder.Shoes;
					case "0106":
						return EquipOrder.Accessory;
			}	
			}
			
			return EquipOrder.Max;
		}

    /// <summary>
    /// 根據ID獲得物品類型
    /// </summary>
    public DataType GetDataTypeById(string id)
    {
        // The first two characters pick the type. IDs are strings, so the leading zero in "01" to
        // "05" is significant. A one-character ID makes Substring throw, and unmatched prefixes
        // return None.
        if (!string.IsNullOrEmpty(id))
        {
            switch (id.Substring(0, 2))
            {
                case ("01"):
                    return DataType.Equipment;
                case ("02"):
                    return DataType.Item;
                case ("03"):
                    return DataType.Skill;
                case ("04"):
                    return DataType.Logistics;
                case ("05"):
                    return DataType.Fragment;

                case ("10"):
                    return DataType.Chapter;

                case ("11"):
                    return DataType.Role;

                case ("20"):
                    return DataType.NPC;

                case ("50"):
                    return DataType.Blueprint;

                case ("60"):
                    return DataType.RankItem;

            }
        }
        return DataType.None;
    }
    #endregion

    /// <summary>
    /// 解析字符串
    /// </summary>
    public void ParseTextData(string text, Action<string[]> doSomeThing)
    {
        // A null text produces no callbacks. The text is split on CRLF first. A single resulting
        // line is taken to mean LF-only text, so it is split again on "\n". Blank lines are
        // dropped.
        if (null == text)
            return;
        string[] newline = { "\r\n" };
        string[] newline1 = { "\n" };
        char[] separator = { '\t' };
        string[] lines = text.Split(newline, StringSplitOptions.RemoveEmptyEntries);
        if (lines.Length == 1)
        {
           lines = text.Split(newline1, StringSplitOptions.RemoveEmptyEntries);
        }
        // Starting at 1 skips the header row. Tab splitting keeps empty fields so column indexes
        // stay fixed. For example, "id\tname\r\n1\t\r\n" calls back once with ["1", ""].
        for (int i = 1; i < lines.Length; ++i)
        {
            string[] fields = lines[i].Split(separator);
            doSomeThing(fields);
        }
    }

    /// <summary>
    /// Unlike the callback overload, this keeps the first line instead of treating it as a header
    /// and returns every line's field array in an ArrayList. The separator is a comma unless Type
    /// is TAB. Null or empty input gives an empty list.
    /// </summary>
    public ArrayList ParseTextData(string Data,FileSeparateType Type)
    {
        ArrayList _DataArray = new ArrayList();
        if (null != Data && Data != string.Empty)
        {
            char dd = ',';
            switch (Type)
            {
                case FileSeparateType.COMMA:
                    dd = ',';
                    break;

                case FileSeparateType.TAB:
                    dd = '\t';
                    break;

                default:
                    break;
            }
            string[] newline = { "\r\n" };
            string[] newline1 = { "\n" };
            string[] lines = Data.Split(newline, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 1)
            {
                lines = Data.Split(newline1, StringSplitOptions.RemoveEmptyEntries);
            }

            foreach(string s in lines)
            { 
                string[] fields = s.Split(dd);
                _DataArray.Add(fields);
            }
        }
        return _DataArray;
    }


    /// <summary>
    /// Looks up Data/filename, or Data/path/filename when a path is given, as a TextAsset. On a
    /// miss it reports an event when CSTalkingData exists and returns null, which ParseTextData
    /// then treats as no rows.
    /// </summary>
    private string LoadingFromResources(string filename, string path = "")
    {
        TextAsset t = (string.Empty == path) ? Resources.Load("Data/" + filename) as TextAsset :
                                                  Resources.Load("Data/" + path + "/" + filename) as TextAsset;
        if (null != t)
        {
            return t.text;
        }
        if(CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnEvent("資料錯誤", "Resource 載入資料錯", filename);
        }
        return null;
    }
    public string LoadTextData(string filename, string path = "", bool IsCheck = true)
    {
        // In internal-data mode with IsCheck set, the cache directory is never consulted.
        if (IsCheck && CSSceneManager.s_instance.m_DataType == CSSceneManager.DataType.FromInternalData)
        {
            return LoadingFromResources(filename, path);
        }

        // The cache copy is filename.txt directly under temporaryCachePath. The path argument only
        // affects the Resources fallback.
        string fn = Path.Combine(Application.temporaryCachePath, filename + ".txt");
        if (File.Exists(fn))
        {
            try
            {
                FileStream f1 = new FileStream(fn, FileMode.Open);
                string str = (new StreamReader(f1)).ReadToEnd();
                f1.Close();
                if (null != str)
                {
                    return str;
                }
                else
                {
                    return null;
                }
            }
            catch (System.IO.IOException ex)
            {
                Debug.Log(ex);
                //讀取內存卡錯誤
                if (CSTalkingData.s_instance != null)
                    CSTalkingData.s_instance.OnEvent("資料錯誤", "Temp 載入資料錯誤", filename + " " + ex.ToString());
                CSUIsManager.BalckAndCanNotClick(ex.ToString());
                return null;
            }
        }
        else
        {
            //資源不見
            return LoadingFromResources(filename, path);
        }
    }
    #endregion

    #region 檢查碎片數值
    /// <summary>
    /// Finds the owner of the fragment's corresponding ID by trying the inventory, logistics and
    /// item tables in that order. For equipment and logistics: a level at or above s_MaxStarCount
    /// gives 1, a zero requirement at the current level gives 1, Amount meeting the requirement
    /// gives 0, and otherwise 2. For example, level 2 with conditions {10, 20, 30} gives 2 for
    /// Amount 25 and 0 for Amount 30. No owner found gives 3.
    /// </summary>
    public int CheckFragment(FragmentInfo fragmentInfo)
    {
        InventoryInfo _info = instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
        if (null != _info)
        {
            if (_info.m_lv >= CSGlobalScript.s_MaxStarCount)
            {
                return 1;
            }
            else
            {
                // A level past the end of m_condition skips this block entirely, so the search
                // continues into the next table instead of returning.
                if (_info.m_lv < fragmentInfo.m_condition.Length)
                {
                    if (0 == fragmentInfo.m_condition[_info.m_lv]) return 1;
                    else
                    {
                        if (fragmentInfo.Amount >= fragmentInfo.m_condition[_info.m_lv])
                        {
                            return 0;
                        }
                        else
                        {
                            return 2;
                        }
                    }
                }
            }
        }

        LogisticsInfo logisticsInfo = instance.GetLogisticsInfoById(fragmentInfo.m_correspondingEquipment);

        if (null != logisticsInfo)
        {
            if (logisticsInfo.m_lv >= CSGlobalScript.s_MaxStarCount)
            {
                return 1;
            }
            else
            {
                if (logisticsInfo.m_lv < fragmentInfo.m_condition.Length)
                {
                    if (0 == fragmentInfo.m_condition[logisticsInfo.m_lv]) return 1;
                    else
                    {
                        if (fragmentInfo.Amount >= fragmentInfo.m_condition[logisticsInfo.m_lv])
                        {
                            return 0;
                        }
                        else
                        {
                            return 2;
                        }
                    }
                }
            }
        }

        ItemInfo itemInfo = instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);

        if (null != itemInfo)
        {
            // Items ignore level and compare only against the first condition, so m_condition
            // needs at least one element here.
            if (fragmentInfo.Amount >= fragmentInfo.m_condition[0])
            {
                return 0;
            }
            else
            {
                return 2;
            }
        }

        return 3;
    }
    #endregion

    #region 獎勵相關
    /// <summary>
    /// Copies the server reward's id, amount, original_id and original_amount into a new
    /// RewardInfo.
    /// </summary>
    public static RewardInfo NewRewardInfo(CSRespondData.Reward _Reward)
    {
        return NewRewardInfo(_Reward.id, _Reward.amount, _Reward.original_id, _Reward.original_amount);
    }

    /// <summary>
    /// The optional original fields default to "" and 0 when the reward has no original form.
    /// </summary>
    public static RewardInfo NewRewardInfo(string id, int amount, string original_id = "", int original_amount = 0)
    {
        RewardInfo _Reward = new RewardInfo();
        _Reward.m_ID = id;
        _Reward.m_Amount = amount;
        _Reward.m_OriginalId = original_id;
        _Reward.m_OriginalAmount = original_amount;
        return _Reward;
    }
    #endregion
    #region 讓物品通用
    /// <summary>
    /// Resolves an ID across the fragment, logistics, inventory and item tables. A non-fragment ID
    /// returns the first table that holds it, in that order. A fragment ID returns the fragment
    /// object, with its m_icon overwritten by each matching owner table in turn, so a later match
    /// wins. m_dataType is then set on the returned object, and null means no table knew the ID.
    /// </summary>
    public BaseInfo GetBaseInfoById(string id)
    {
        bool haveFragment = false;
        BaseInfo returnInfo = null;

        FragmentInfo fragmentInfo = instance.GetFragmentInfoById(id);
        if (null != fragmentInfo)
        {
            returnInfo = fragmentInfo;
            haveFragment = true;
            // From here on the lookups use the corresponding equipment ID, not the fragment's own
            // ID.
            id = fragmentInfo.m_correspondingEquipment;
        }

        if (null == returnInfo || haveFragment)
        {
            LogisticsInfo logisticsInfo = instance.GetLogisticsInfoById(id);
            if (null != logisticsInfo)
            {
                if (null == returnInfo)
                {
                    returnInfo = logisticsInfo;
                }

                if (haveFragment)
                {
                    returnInfo.m_icon = logisticsInfo.m_icon;
                }
            }
        }

        if (null == returnInfo || haveFragment)
        {
            InventoryInfo inventoryInfo = instance.GetInventoryInfoById(id);
            if (null != inventoryInfo)
            {
                if (null == returnInfo)
                {
                    returnInfo = inventoryInfo;
                }
                if (haveFragment)
                {
                    returnInfo.m_icon = inventoryInfo.m_icon;
                }
            }
        }

        if (null == returnInfo || haveFragment)
        {
            ItemInfo itemInfo = instance.GetItemInfoById(id);
            if (null != itemInfo)
            {
                if (null == returnInfo)
                {
                    returnInfo = itemInfo;
                }
                if (haveFragment)
                {
                    returnInfo.m_icon = itemInfo.m_icon;
                }
            }
        }

        if (null != returnInfo)
        {
            // Uses the returned object's own m_id, so a fragment keeps its fragment type even
            // though its icon came from its owner.
            returnInfo.m_dataType = instance.GetDataTypeById(returnInfo.m_id);
        }
        return returnInfo;
    }

    #endregion
    #region cost顯示相關
    public enum CostResult
    {
        OK,
        UnEnough,
        MaxLevel
    }
  
    #endregion
}
