/*
 * Holds the nested record types, keyed dictionary tables, sort comparers and enums of the partial
 * CSDatabase class, plus one lookup method over the skill level-cost table. Most types are plain
 * field bags. Several inherit shared id, name, level, amount and quality fields from BaseInfo, and
 * the table classes are Dictionary subclasses that group those records by string id, int id or
 * enum type. A few members compute values: BaseInfo.Amount caps stored counts by asking
 * CSDatabase.instance for the record's data type, and SkillEffect and SkillInfo rebuild each
 * effect's m_value from a base value and a per-level increment whenever a level is assigned. The
 * comparers order ChapterInfo, SkillInfo, ItemInfo and CSTempCostData objects through the
 * non-generic IComparer interface, and GetSkillLevelCost returns the cost row for one level of a
 * mode code.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class CSDatabase
{
    /// <summary>
    /// Shared base for the inventory, fragment, item, logistics, message, mission, NPC, role, skill
    /// and suit records below. Amount and Quality wrap private fields, and every other member is a
    /// public field that other code writes directly.
    /// </summary>
    public class BaseInfo
    {
        /// <summary>
        /// The id is kept as a string, yet ItemDoingComparer and SkillDoingComparer run int.Parse
        /// on it, so ItemInfo and SkillInfo ids that get sorted must be integer text or the sort
        /// fails with an exception.
        /// </summary>
        public string m_id = string.Empty;
        public string m_name = string.Empty;
        public string m_description = string.Empty;
        public string m_icon = string.Empty;

        public CSDatabase.DataType m_dataType;

        public int m_initLv = 1;

        public string m_sound;

        public int m_lv;

        /// <summary>
        /// Backing store for Amount; only SetNoLimitAmount writes it without the cap check.
        /// </summary>
        private int m_amount;

        public int Amount
        {
            get { return m_amount; }

            set
            {
                m_amount = value;
                // The value is stored first and then lowered to CSGlobalScript.s_MaxItemCount when
                // the id's data type is anything but RankItem. With a cap of 999, assigning 1500
                // to an ordinary item leaves 999, while a RankItem keeps 1500. Values at or below
                // the cap, negatives included, pass through unchanged. The type lookup goes
                // through CSDatabase.instance on every assignment, so that instance must exist
                // before any Amount is set.
                if (CSDatabase.instance.GetDataTypeById(m_id) != CSDatabase.DataType.RankItem && m_amount > CSGlobalScript.s_MaxItemCount)
                {
                    m_amount = CSGlobalScript.s_MaxItemCount;
                }
            }
        }

        /// <summary>
        /// Backing store for Quality; the property adds no checks, so any int, including 0 or a
        /// negative, is kept as given.
        /// </summary>
        private int m_quality;

        public int m_initQuality = 1;

        public int Quality
        {
            get { return m_quality; }

            set
            {
                m_quality = value;
            }
        }

        /// <summary>
        /// Writes the raw amount, skipping both the data-type lookup and the s_MaxItemCount cap, so
        /// counts set here may stay above the limit.
        /// </summary>
        public void SetNoLimitAmount(int Value)
        {
            m_amount = Value;
        }

        public string m_fromWhere;
    }

    /// <summary>
    /// One row pairing a value with its cost; AttributeCostTable stores these under an int key.
    /// </summary>
    public class AttributePointCost
    {
        public int m_value;
        public int m_cost;
    }

    public class AttributeCostTable : Dictionary<int, AttributePointCost>
    {

    }
    public class CSChannelData
    {
        public int m_ID ;
        public string m_Version = string.Empty;
        public string m_DownloadURL = string.Empty;
        public string m_FiveStarURL = string.Empty;
        public string m_TucaoURL = string.Empty;
        public string m_NetworkFileName = string.Empty;
        /// <summary>
        /// m_IapType starts at -1 rather than 0, so a row that never sets it stays distinguishable
        /// from one set to 0.
        /// </summary>
        public int m_IapType = -1;
    }

    public class ChannelVersionTable : Dictionary<int, CSChannelData>
    {

    }

    /// <summary>
    /// 關卡章節資料
    /// </summary>
    public class ChapterData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int m_ID;
        /// <summary>
        /// 顯示名稱
        /// </summary>
        public string m_Name;
        /// <summary>
        /// 說明
        /// </summary>
        public string m_Description;
        /// <summary>
        /// 背景圖檔
        /// </summary>
        public string m_BG;
        /// <summary>
        /// 第幾章
        /// </summary>
        public int m_Chapter;
        /// <summary>
        /// Normal:地下拳場,OutSide:選手宿舍
        /// </summary>
        public CSChapterType m_Type;

    }
    /// <summary>
    /// Reward line with an id and amount; the second pair, m_OriginalId and m_OriginalAmount, is
    /// kept alongside, and m_OriginalId starts empty rather than null.
    /// </summary>
    public class RewardInfo
    {
        public string m_ID;
        public int m_Amount;
        public string m_OriginalId = string.Empty;
        public int m_OriginalAmount;
    }
    public class WeekInfo
    {
        public int m_Type;
        public int m_SubType;
    }

    /// <summary>
    /// Stage configuration with reward lists, evaluation slots, floor textures and elite opponent
    /// data. The two floor texture fields start with fixed texture names, so a row that leaves them
    /// unset still names a texture, and m_Evaluate is pre-filled with three zeros so indices 0 to 2
    /// can be read without a count check.
    /// </summary>
    public class ChapterInfo
    {
        /// <summary>
        /// 關卡的ID
        /// </summary>
        public int m_ID;
        /// <summary>
        /// 關卡名稱
        /// </summary>
        public string m_Name;
        /// <summary>
        /// 地板圖片text
        /// </summary>
        public string m_FloorTextureOut = "outer_floor_d4";
        /// <summary>
        /// 地板裡圈圖片
        /// </summary>
        public string m_FloorTextureIn = "ring_floor_d1";
        /// <summary>
        /// 要打的回合數
        /// </summary>
        public int m_RoundCount;
        /// <summary>
        /// 每局完成可以得到的戰績
        /// </summary>
        public int m_Exp_Hallroad;
        /// <summary>
        /// 每局完成可以得到的玩家經驗
        /// </summary>
        public int m_Exp_Player;
        /// <summary>
        /// 進行這個關卡所需要的PP
        /// </summary>
        public int m_AP_Need;
        /// <summary>
        /// 怪打贏或平手所扣的AP
        /// </summary>
        public int m_AP_Fail;
        /// <summary>
        /// 每日可挑戰次數
        /// </summary>
        public int m_Times;
        /// <summary>
        /// 打贏時的能力,第0,1,2分別為 第1,2,3場
        /// </summary>
        public Dictionary<int, List<RewardInfo>> m_Reward = new Dictionary<int, List<RewardInfo>>();
        /// <summary>
        /// 三星評價
        /// </summary>
        public List<int> m_Evaluate = new List<int> { 0, 0, 0 };
        /// <summary>
        /// 男主角編號1
        /// </summary>
        public string m_NPCID;
        /// <summary>
        /// NPC类别  
        /// </summary>
        public string m_NPCType;
        /// <summary>
        /// 難度
        /// </summary>
        public float m_NPCDifficult;
        /// <summary>
        /// 關卡類型,0:選手宿舍,1:地下拳場
        /// </summary>
        public int m_PosType;

        // m_PosType 的值
        public enum PosType
        {
            /// <summary>
            /// m_PosType holds a plain int, so test it against (int)PosType.HORIZONTAL; only this
            /// one value has a name.
            /// </summary>
            HORIZONTAL = 1,
        }
        /// <summary>
        /// Normal:地下拳場,OutSide:選手宿舍
        /// </summary>
        public CSChapterType m_Type;
        /// <summary>
        /// 章
        /// </summary>
        public int m_Chapter;
        /// <summary>
        /// 節
        /// </summary>
        public int m_Section;
        /// <summary>
        /// 關卡ID
        /// </summary>
        public int m_Mode;
        /// <summary>
        /// 所需PP
        /// </summary>
        public float m_Coin;
        /// <summary>
        /// 解鎖等級
        /// </summary>
        public int m_UnlockLv;
        /// <summary>
        /// 顯示icon
        /// </summary>
        public string m_Icon;
        /// <summary>
        /// 說明
        /// </summary>
        public string m_Description;
        /// <summary>
        /// 附屬id
        /// </summary>
        public int m_AttachID;
        /// <summary>
        /// 重生回合數and重生時間
        /// </summary>
        public int m_RebirthCount;
        public int m_RebirthMinTime;
        public int m_RebirthMaxTime;
        /// <summary>
        /// 當日可挑戰次數
        /// </summary>
        public int m_DayAccTimes;
        /// <summary>
        /// 一天可重置次數(如果沒有才能重置則填-1)
        /// </summary>
        public int m_DayResetTimes;
        /// <summary>
        /// 回合秒數
        /// </summary>
        public float m_RoundTimer;
        /// <summary>
        /// 特殊NPC的ID
        /// </summary>
        public string m_EliteRoleID;
        /// <summary>
        /// elite nonPlayer
        /// </summary>
        public NpcInfo m_EliteNpcInfo;
        /// <summary>
        /// 設定過裝備點數的
        /// </summary>
        public CSElite_PlayerData m_ElitePlayerInfo;
        /// <summary>
        /// 解鎖條件
        /// </summary>
        public int m_ConditionType;
        public int m_ConditionValue;
        /// <summary>
        /// 關卡專屬裝備 - 頭部裝備 -
        /// </summary>
        public string m_HeadgearId;
        /// <summary>
        /// 是否完成(重配送)
        /// </summary>
        public bool m_IsPass;
    }

    /// <summary>
    /// Int-keyed stage table; as with any Dictionary, adding a second entry under the same key
    /// throws.
    /// </summary>
    public class ChapterTable : Dictionary<int, ChapterInfo>
    {

    }

    public class ChapterDataTable : Dictionary<int, ChapterData>
    {

    }

    /// <summary>
    /// Non-generic comparer for ArrayList.Sort or Array.Sort of ChapterInfo objects, ascending by
    /// m_ID. If either argument is not a ChapterInfo, null included, it returns 0 and treats the
    /// pair as equal, leaving such elements wherever the unstable sort places them. Example: ids 7
    /// and 3 give 1, so 3 sorts first.
    /// </summary>
    public class ChapterDoingComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSDatabase.ChapterInfo) || !(y is CSDatabase.ChapterInfo))
            {
                return 0;
            }

            var p1 = (CSDatabase.ChapterInfo)x;
            var p2 = (CSDatabase.ChapterInfo)y;

            if (p1.m_ID < p2.m_ID)
            {
                return -1;
            }
            if (p1.m_ID > p2.m_ID)
            {
                return 1;
            }

            return 0;
        }
    }
    /// <summary>
    /// 說話的類型
    /// </summary>
    public class ChapterTalk
    {
        public int m_ChapterID;
        public string m_RoleID;
        public int m_Action;
        public int m_Face;
        public string m_Talk;
        public CSDatabase.Talk_Type m_TalkType;
        public string m_TalkRoleID;
    }

    /// <summary>
    /// m_Command is an ordered list of fist types and starts empty, so a row without commands reads
    /// as zero entries rather than null.
    /// </summary>
    public class CSCombineData
    {
        public int m_ID;
        public string m_Role;
        public List<CSDatabase.FISTTYPE> m_Command = new List<CSDatabase.FISTTYPE>();
    }

    /// <summary>
    /// A times count with its list of cost and value pairs; the list starts empty.
    /// </summary>
    public class CSCost 
    {
        public int m_Times;
        public List<CSCostData> m_Value = new List<CSCostData>();
    }
    public class CSCostData
    {
        public int m_Cost;
        public int m_Value;
    }
    /// <summary>
    /// Private temporary row holding a level and raw string values; within this file only
    /// CostDoingComparer refers to it.
    /// </summary>
    private class CSTempCostData
    {
        public int m_Lv;
        public string[] m_Value;
    }
    /// <summary>
    /// Same pattern as ChapterDoingComparer but for CSTempCostData, ascending by m_Lv. Because
    /// CSTempCostData is private, only code inside CSDatabase can create the objects it orders;
    /// anything else compares as equal.
    /// </summary>
    public class CostDoingComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSDatabase.CSTempCostData) || !(y is CSDatabase.CSTempCostData))
            {
                return 0;
            }

            var p1 = (CSDatabase.CSTempCostData)x;
            var p2 = (CSDatabase.CSTempCostData)y;

            if (p1.m_Lv < p2.m_Lv)
            {
                return -1;
            }
            if (p1.m_Lv > p2.m_Lv)
            {
                return 1;
            }

            return 0;
        }
    }
    /// <summary>
    /// Generic key/value pair with public fields; AttrValue fixes both types to int.
    /// </summary>
    public class KeyValue<KeyType, ValueType>
    {
        public KeyType m_key;
        public ValueType m_value;
    }

    public class AttrValue : KeyValue<int, int>
    {

    }

    /// <summary>
    /// Equipment record built on BaseInfo, with property maps, slot lists, buff data and the
    /// per-slot requirement maps.
    /// </summary>
    public class InventoryInfo : BaseInfo
    {
        public string m_CombineFrom = string.Empty;
        public InventoryType m_type;
        public Dictionary<string, float> m_prop = new Dictionary<string, float>();
        public CSPropertyValue m_EquipBaseProperty = new CSPropertyValue();
        /// <summary>
        /// m_levelAddition and m_buyPrice start null, unlike the lists created inline here, so read
        /// them only after they have been assigned.
        /// </summary>
        public List<List<float>> m_levelAddition;
        public int m_sellPrice;
        public List<int> m_buyPrice;
        public int m_equippedLevel;
        public string m_suitId;
        public string m_model;
        public bool m_dontOpen;
        public List<string> Slot = new List<string>();
        public Dictionary<int, int[]> m_SlotQualityRequires = new Dictionary<int, int[]>(); // [装备槽,[品级,星阶]]
        public Dictionary<int, string[]> m_SlotAccessoryRequires = new Dictionary<int, string[]>(); // [装备槽,[饰品ID]]
        public int m_ClothType;

        public List<string> m_BuffSlot = new List<string>();

        public CSPropertyValue m_BuffProperty = new CSPropertyValue();

        public string m_Rare;

        public int m_ToFragmentAmount;

        public bool m_currentOwn;

        public string m_BrokenModel = string.Empty;
        public int m_BuffLimit;

        public int m_QualityMax;

        /// <summary>
        /// Overlays server equipment state on this record: id, level, quality, properties, slots
        /// and buffs, then marks it owned. Quality goes through its property; Amount, prices and
        /// the other table fields keep their current values. m_prop, Slot and m_BuffSlot take the
        /// response's Dictionary and List objects themselves rather than copies, so later changes
        /// on either side show up in both.
        /// </summary>
        public void Set(CSRespondData.Equip equip)
        {
            m_id = equip.id;
            m_lv = equip.lv;
            Quality = equip.quality;
            m_prop = equip.prop;
            Slot = equip.slot;
            m_BuffProperty = equip.buffProperty;
            m_BuffSlot = equip.buffSlot;
            m_currentOwn = true;
        }
    }

    public class InventoryTable : Dictionary<string, InventoryInfo>
    {

    }

    /// <summary>
    /// Two-level lookup: the InventoryType picks an InventoryTable, which then maps a string id to
    /// its InventoryInfo, as in database[type][id]. The inner table for a type must be added before
    /// ids can be stored under it.
    /// </summary>
    public class InventoryDatabase : Dictionary<InventoryType, InventoryTable>
    {

    }

    /// <summary>
    /// Same shape as InventoryTable but a distinct type, so the compiler keeps an owned-items map
    /// from being passed where the full table is expected.
    /// </summary>
    public class InventoryOwn : Dictionary<string, InventoryInfo>
    {

    }

    public class EventTimeInfo
    {
        public EventTimeCode m_EventTimeCode;
        public int m_TimingIndex = 1;
        public string m_TimeString = "2359";
    }

    /// <summary>
    /// Each EventTimeCode maps to a list, so one code can hold several timing entries.
    /// </summary>
    public class EventTimeTable : Dictionary<EventTimeCode, List<EventTimeInfo>>
    {

    }

    public class CSExp
    {
        public int m_Lv;
        public int m_Hallroad;
        public int m_Role;
        public int m_MaxAP;
        public int m_LevelUpAP;
    }

    public class FragmentInfo : BaseInfo
    {
        /// <summary>
        /// 对应的装备
        /// </summary>
        public string m_correspondingEquipment;
        /// <summary>
        /// 消耗
        /// </summary>
        public List<int> m_buyPrice;
        /// <summary>
        /// 出售价格
        /// </summary>
        public int m_sellPrice;
        /// <summary>
        /// 松紧带解锁条件 - 对应原 m_use
        /// </summary>
        public int[] m_condition;
        /// <summary>
        /// 贉貼星階最大階級
        /// </summary>
        public int m_starMaxLv;
        /// <summary>
        /// 碎片類型
        /// </summary>
        public FragmentType m_fragmentType;
        /// <summary>
        /// 合成所需费用
        /// </summary>
        public int[] m_combineCostPrice;
    }

    public class FragmentTable : Dictionary<string, FragmentInfo>
    {

    }

    /// <summary>
    /// Consumable record. m_attrValue, m_BlueprintEquip and m_buyPrice start null and exist only
    /// once assigned, while m_BuffProperty starts as an empty list of int lists.
    /// </summary>
    public class ItemInfo : BaseInfo
    {
        public string m_CombineFrom = string.Empty;
        public ItemEffectCode m_effectCode;
        public int m_effectValue;
        public AttrValue m_attrValue;
        public List<List<int>> m_BuffProperty = new List<List<int>>();
        public BlueprintEquip m_BlueprintEquip;
        public List<int> m_buyPrice;
        public int m_sellPrice;

        /// <summary>
        /// Blueprint details held by an item: an id, the m_gcoin amount and a material id list that
        /// starts empty.
        /// </summary>
        public class BlueprintEquip
        {
            public string m_id;
            public int m_gcoin;
            public List<string> m_material = new List<string>();
        }
    }

    public class ItemTable : Dictionary<string, ItemInfo>
    {

    }

    //對物件進行排序
    public class ItemDoingComparer : IComparer
    {
        /// <summary>
        /// Orders ItemInfo objects by their ids read as numbers, so "9" comes before "10", which
        /// plain string order would reverse. int.Parse runs on every comparison; an id that is not
        /// integer text, or lies outside the int range, throws. Non-ItemInfo arguments compare as
        /// equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (!(x is CSDatabase.ItemInfo) || !(y is CSDatabase.ItemInfo))
            {
                return 0;
            }

            var p1 = (CSDatabase.ItemInfo)x;
            var p2 = (CSDatabase.ItemInfo)y;

            int id1 = int.Parse(p1.m_id);
            int id2 = int.Parse(p2.m_id);

            if (id1 < id2)
            {
                return -1;
            }
            if (id1 > id2)
            {
                return 1;
            }

            return 0;
        }
    }
    /// <summary>
    /// Logistics record laid out like InventoryInfo, but typed by LogisticsType and without the
    /// slot requirement maps.
    /// </summary>
    public class LogisticsInfo : BaseInfo
    {
        public LogisticsType m_type;
        public List<List<float>> m_levelAddition;
        public int m_sellPrice;
        public List<int> m_buyPrice;
        public int m_equippedLevel;
        public string m_suitId;
        public string m_model;
        public bool m_dontOpen;
        public List<string> Slot = new List<string>();
        public Dictionary<string, float> m_prop = new Dictionary<string, float>();

        public string m_CombineFrom = string.Empty;
        public int m_ToFragmentAmount;

        public bool m_currentOwn;

        public List<string> m_BuffSlot = new List<string>();

        public CSPropertyValue m_BuffProperty = new CSPropertyValue();

        /// <summary>
        /// Same field-by-field overlay as InventoryInfo.Set, sharing the response's Dictionary and
        /// List objects in the same way, and setting m_currentOwn to true.
        /// </summary>
        public void Set(CSRespondData.Equip equip)
        {
            m_id = equip.id;
            m_lv = equip.lv;
            Quality = equip.quality;
            m_prop = equip.prop;
            Slot = equip.slot;
            m_BuffProperty = equip.buffProperty;
            m_BuffSlot = equip.buffSlot;
            m_currentOwn = true;
        }

        /// <summary>
        /// Shallow copy: the new object has its own fields but shares the m_levelAddition,
        /// m_buyPrice, Slot and m_prop objects with this one. Fields not listed, among them m_name,
        /// Amount, Quality, m_BuffSlot and m_BuffProperty, keep their defaults in the copy, the
        /// last two as fresh empty instances from their initializers.
        /// </summary>
        public CSDatabase.LogisticsInfo Copy()
        {
            return new CSDatabase.LogisticsInfo()
            {
                m_id = this.m_id,
                m_lv = this.m_lv,
                m_type = this.m_type,
                m_levelAddition = this.m_levelAddition,
                m_sellPrice = this.m_sellPrice,
                m_buyPrice = this.m_buyPrice,
                m_equippedLevel = this.m_equippedLevel,
                m_suitId = this.m_suitId,
                m_model = this.m_model,
                m_dontOpen = this.m_dontOpen,
                m_CombineFrom = this.m_CombineFrom,
                m_ToFragmentAmount = this.m_ToFragmentAmount,
                m_currentOwn = this.m_currentOwn,
                Slot = this.Slot,
                m_prop = this.m_prop
            };
        }
    }

    public class LogisticsTable : Dictionary<string, LogisticsInfo>
    {

    }

    /// <summary>
    /// LogisticsType leads to a LogisticsTable and then to a LogisticsInfo by string id, matching
    /// the InventoryDatabase layout.
    /// </summary>
    public class LogisticsDatabase : Dictionary<LogisticsType, LogisticsTable>
    {

    }

    public class LogisticsOwn : Dictionary<string, LogisticsInfo>
    {

    }

    public class MessageInfo : BaseInfo
    {
        public MessageInfoType m_type;
        public string m_content;
        public string m_picture;
    }

    /// <summary>
    /// Nested lookup: a MessageInfoType picks an inner map from string id to MessageInfo. The inner
    /// dictionaries are not created by this class and must be added before messages are stored.
    /// </summary>
    public class MessageTable : Dictionary<MessageInfoType, Dictionary<string, MessageInfo>>
    {

    }

    public class MissionTypePic
    {
        public string m_Type;
        public string m_Description;
        public int m_Item;
        public string m_PicName;
    }
    /// <summary>
    /// Mission record; m_reward starts null, unlike most collections in this file, so check it
    /// before iterating.
    /// </summary>
    public class MissionInfo : BaseInfo
    {
        public MissionCycleType m_cycle;
        public MissionType m_targetType;
        public int m_targetId;
        public int m_targetAmount;
        public List<RewardInfo> m_reward;
        public string m_preProcedureID;

        // 已完成數量，在非每日任務會累計，每日任務則是計算當天有新增幾次
        public int m_finishAmount;

        public MissionState m_State;
    }

    public class MissionTable : Dictionary<string, MissionInfo>
    {
    }

    /// <summary>
    /// Combat stats and loadout of one NPC. The two string arrays are allocated with fixed lengths,
    /// six equipment ids and five logistics ids, and their entries stay null until filled. m_Skill
    /// likewise holds two null slots, so code reading any of them needs null checks.
    /// </summary>
    public class NpcInfo : BaseInfo
    {
        public float m_jab;

        public float m_hook;

        public float m_uppercut;

        public float m_spirit;

        public float m_vigor;

        public float m_jabDefense;

        public float m_hookDefense;

        public float m_uppercutDefense;

        public float m_jabSpeed;

        public float m_hookSpeed;

        public float m_uppercutSpeed;
        /// <summary>
        /// 暴擊
        /// </summary>
        public float m_critLv;
        /// <summary>
        /// 血量回復
        /// </summary>
        public float m_bloodReply;
        /// <summary>
        /// 暴擊傷害增幅
        /// </summary>
        public float m_cirtDamage;
        /// <summary>
        /// 回復增幅
        /// </summary>
        public float m_bloodAddition;

        public string[] m_equipIn = new string[6];

        public string[] m_logistic = new string[5];

        /// <summary>
        /// Per-skill level set for one NPC skill slot, with one int for each levelled aspect.
        /// </summary>
        public class Skill
        {
            public string m_Id;
            public int m_LvBlood;
            public int m_LvRage;
            public int m_LvTime;
            public int m_LvDamage;
            public int m_LvSuccess;
        };

        public List<string> m_skillBuff = new List<string>();

        public string m_faceId;

        public string m_skinId;

        public string m_breastId;

        public float m_addPlayerExp;

        public float m_addRoleExp;

        public float m_deduceDizzyTime;

        public float m_deduceSkillDamage;

        public float m_replyDurable;

        public int EliteRage;

        /// <summary>
        /// EliteHP starts at 100, while EliteRage starts at 0.
        /// </summary>
        public int EliteHP = 100;

        public string AIType;

        public Skill[] m_Skill = new Skill[2];

        public string m_headIcon;


        public string m_headFrame;

        public int m_weaknessAddition;

        public List<string> m_weaknessEquip = new List<string>();

        public List<string> m_weaknessRole = new List<string>();

        public List<string> m_weaknessSkill = new List<string>();

        /// <summary>
        /// The three speed fields default to 0 on a new NpcInfo, so they read 0 unless this is
        /// called or they are set some other way.
        /// </summary>
        public void init()
        {
            m_jabSpeed = 1;
            m_hookSpeed = 1;
            m_uppercutSpeed = 1;
        }
    }

    public class NpcTable : Dictionary<string, NpcInfo>
    {

    }

    /// <summary>
    /// One PVP reward bracket bounded by m_RankMin and m_RankMax, with coin amounts and item
    /// rewards; m_ItemData starts null.
    /// </summary>
    public class CSPvpReward
    {
        public int m_RankMin;
        public int m_RankMax;
        public int m_Coin_General;
        public int m_Coin_Virtual;
        public int m_Coin_PVP;
        public List<CSDatabase.RewardInfo> m_ItemData;
    }

    /// <summary>
    /// Playable role record with base stats, growth factors, profile text, default outfit and
    /// passive skills. The three defensive growth factors default to 1, while the other growth
    /// factors default to 0, so a row that skips a defensive growth value keeps a factor of 1.
    /// m_defaultEquip has six slots that stay null until set.
    /// </summary>
    public class RoleInfo : BaseInfo
    {
        /// <summary>
        /// 基础拳速
        /// </summary>
        public int m_baseJab;
        /// <summary>
        /// 基础钩拳
        /// </summary>
        public int m_baseHook;
        /// <summary>
        /// 基础上勾拳
        /// </summary>
        public int m_baseUppercut;
        /// <summary>
        /// 基础精神
        /// </summary>
        public int m_baseSpirit;
        /// <summary>
        /// 基础体能
        /// </summary>
        public int m_baseVigor;
        /// <summary>
        /// 基础拳防
        /// </summary>
        public int m_baseDefenseJab;

        public int m_baseDefenseHook;

        public int m_baseDefenseUpper;
        /// <summary>
        /// 角色成長係數
        /// </summary>
        public float m_grownJab;

        public float m_grownHook;

        public float m_grownUppercut;

        public float m_grownSpirit;

        public float m_grownVigor;

        public float m_grownDefendJab=1;

        public float m_grownDefendHook = 1;

        public float m_grownDefendUppercut = 1;
        /// <summary>
        /// 解锁等级
        /// </summary>
        public int m_unlockLevel;
        /// <summary>
        /// 价格
        /// </summary>
        public int m_price;

        public string m_soundPack = string.Empty;

        public string m_GiveFreeSkill1 = string.Empty;

        public string m_GiveFreeSkill2 = string.Empty;

        /// <summary>
        /// 鸡爪：age
        /// </summary>
        public string m_Age = string.Empty;
        /// <summary>
        /// 鸡爪：generation
        /// </summary>
        public string m_Birth = string.Empty;
        /// <summary>
        /// 鸡爪：Blood
        /// </summary>
        public string m_Blood = string.Empty;
        /// <summary>
        /// 鸡爪：Height
        /// </summary>
        public string m_Height = string.Empty;
        /// <summary>
        /// 鸡爪：Sizes championship
        /// </summary>
        public string m_Sizes = string.Empty;
        /// <summary>
        /// 鸡爪：type
        /// </summary>
        public string m_Type = string.Empty;
        /// <summary>
        /// 鸡爪：Individuality
        /// </summary>
        public string m_Individuality = string.Empty;

        /// <summary>
        /// 默认装备数组
        /// </summary>
        public string[] m_defaultEquip = new string[6];


        public string m_defaultHair;

        public string m_defaultBikini;

        public string m_defaultGloves;

        public string m_defaultWaist;

        public string m_defaultShoes;

        public string m_defaultAccessory;

        public string m_defaultFace;

        public string m_defaultSkin;

        public string m_defaultBreast;

        public Dictionary<string, int> m_passiveSkills = new Dictionary<string, int>();
    }

    public class RoleTable : Dictionary<string, RoleInfo>
    {
        
    }

    /// <summary>
    /// One interaction entry for a role. The level bounds default to 0 and int.MaxValue, so an
    /// entry that sets neither spans every non-negative role level. The three dictionaries start
    /// empty.
    /// </summary>
    public class CSRoleInteractive
    {
        public int m_Index;
        public CSRoleInteractiveLoc m_RoleLoc;
        public CSRoleInteractiveType m_Type;
        public int m_Params_1;
        public int m_Params_2;
        public int m_Priority;
        public Dictionary<string, int> m_Animation = new Dictionary<string, int>();
        public Dictionary<string, int> m_Face = new Dictionary<string, int>();
        public Dictionary<string, string> m_TalkData = new Dictionary<string, string>();
        public string m_Text_1;
        public string m_Text_2;
        public int m_RoleLvMin;
        public int m_RoleLvMax = int.MaxValue;
    }

    /// <summary>
    /// One numeric effect of a skill. m_value is derived: it equals m_value_base + (Lv +
    /// AdditionSkillLv - 1) * m_value_add when that level sum is above zero, and m_value_base
    /// otherwise. Example: base 10, add 2, Lv 3 and AdditionSkillLv 1 give 10 + 3 * 2 = 16. Only
    /// the two level setters and SkillInfo.CalEffect rewrite m_value, so changing m_value_base or
    /// m_value_add alone leaves it stale until a level is assigned again.
    /// </summary>
    public class SkillEffect
    {
        /// <summary>
        /// 效果类型
        /// </summary>
        public int m_type;
        /// <summary>
        /// 作用对象
        /// 1是自己，2是敌方
        /// </summary>
        int m_target;
        /// <summary>
        /// 等级，最高为5级
        /// </summary>
        int m_AdditionSkillLv;
        int m_Lv;

        public CSDatabase.SkillAttributeType m_AttributeType;

        /// <summary>
        /// 数值
        /// </summary>
        public float m_value;

        /// <summary>
        /// 基础值
        /// </summary>
        public float m_value_base;

        /// <summary>
        /// 等级增加值（5级比1级额外加多少）
        /// </summary>
        public float m_value_add;

        /// <summary>
        /// 受擊段數(搖控視窗,攻擊BTN)
        /// </summary>
        public int m_DamageCount;

        /// <summary>
        /// Mode code string, "1" unless set; it has the same string form as the keys of
        /// LevelUpSkillCostTable.
        /// </summary>
        public string m_LevelUpModeCode = "1";

        public int Target
        {
            get { return m_target; }
            // The setter stores value - 1 and the getter returns the stored number, so the two do
            // not round-trip: assigning 2 reads back as 1. Per the field's comment, 1 for self and
            // 2 for enemy become 0 and 1.
            set { m_target = value - 1; }
        }

        public int AdditionSkillLv
        {
            get
            {
                return m_AdditionSkillLv;
            }
            set
            {
                m_AdditionSkillLv = value;
                m_value = m_value_base;
                // A combined level of 0 or below leaves the base value. Level 1 also gives exactly
                // the base, since (1 - 1) * m_value_add is 0; the increment starts counting at
                // level 2.
                if ((m_Lv + m_AdditionSkillLv) > 0)
                {
                    m_value += ((m_Lv + m_AdditionSkillLv) - 1) * this.m_value_add;
                }
            }
        }
        
        public int Lv
        {
            get
            {
                return m_Lv;
            }
            set
            {
                // Same recalculation as AdditionSkillLv. The order in which the two levels are
                // assigned does not matter, because each setter reads the current value of the
                // other.
                m_Lv = value;
                m_value = m_value_base;
                if ((m_Lv + m_AdditionSkillLv) > 0)
                {
                    m_value += ((m_Lv + m_AdditionSkillLv)-1) * this.m_value_add;
                }
            }
        }
        /// <summary>
        /// 技能强化等级
        /// </summary>
        public int LvMax
        {
            // Before CSDataCenter.m_PKHallRoad exists this reports 0, so any level check against
            // it sees 0 as the maximum.
            get
            {
                if (CSDataCenter.m_PKHallRoad == null)
                    return 0;
                return CSDataCenter.m_PKHallRoad.SkillLvMax;
            }
        }


        public string Description
        {
            get
            {
                // Picks a localization key by attribute type; for Damage and Append, the effect's
                // m_type code further selects the key, so m_type 20 reads "Damage_heal". Codes not
                // listed and other attribute types return string.Empty instead of a key, so
                // callers get an empty label.
                switch (m_AttributeType)
                {
                    case SkillAttributeType.CDTime:
                        return Localization.Get("CDTime");
                    case SkillAttributeType.Cost:
                        return Localization.Get("CostRage");
                    case SkillAttributeType.Damage:
                    case SkillAttributeType.Append:
                        switch (m_type)
                        {
                            case 1:
                                return Localization.Get("Damage_value");
                            case 2:
                                return Localization.Get("Damage_HP");
                            case 3:
                                return Localization.Get("Damage_lost");
                            case 4:
                                return Localization.Get("Damage_Faint_time");
                            case 5:
                                return Localization.Get("Raise_Defend_time");
                            case 6://暈眩值
                                return Localization.Get("Damage_sp1");
                            case 7:
                                return Localization.Get("InTimeCanBreakAttack");
                                
                               
                            //補血
                            case 20:
                                return Localization.Get("Damage_heal");
                            //難打
                            case 21:
                                return Localization.Get("Damage_dur");
                            //火力
                            case 22:
                                return Localization.Get("Damage_sp2");
                            //防禦
                            case 23:
                                return Localization.Get("Damage_sp3");
                            
                               
                            default:
                                return string.Empty;
                        } 
                    case SkillAttributeType.HpLess:
                        return Localization.Get("HpLess");
                    case SkillAttributeType.Success:
                        return Localization.Get("SuccessHit");
                    default:
                        return string.Empty;

                }
            }

        }

        
    }

    /// <summary>
    /// Skill record. m_effect and m_attributeLimit hold SkillEffect objects whose m_value follows
    /// skilllv, and m_Attribute groups effects per ROLE_TYPE.
    /// </summary>
    public class SkillInfo : BaseInfo
    {
        /// <summary>
        /// 技能类型
        /// </summary>
        public int m_type;
        /// <summary>
        /// 释放对象
        /// 1，己方选手对战正使用，当前枕中授权己方对姿对战中使用
        /// 2，对方选手对战中使用，当前扣中授权对方荐手对战中使用
        /// 
        /// </summary>
        public int m_target = 0;

        public ArrayList m_effect;
        public SkillType m_SkillType;

        public System.Collections.Generic.Dictionary<ROLE_TYPE, System.Collections.Generic.List<SkillEffect>> m_Attribute = new System.Collections.Generic.Dictionary<ROLE_TYPE, System.Collections.Generic.List<SkillEffect>>();
        public List<CSDatabase.SkillAttributeType> m_CanLevelUpSkillEffects = new List<CSDatabase.SkillAttributeType>();

        public CSDatabase.FISTTYPE m_fist;
        /// <summary>
        /// 能否防御
        /// </summary>
        public bool m_canDefense;
        /// <summary>
        /// 能否闪避
        /// </summary>
        public bool m_canDodge;

        public bool m_DodgeDisplayForLeft;

        /// <summary>
        /// 限制
        /// </summary>
        public ArrayList m_attributeLimit;
        /// <summary>
        /// 附加效果
        /// </summary>
        public ArrayList m_appendEffect;
        /// <summary>
        /// 装备条件
        /// </summary>
        public int m_equipedLevelLimit;
        /// <summary>
        /// 技能动作
        /// </summary>
        public string m_action;
        /// <summary>
        /// 技能镜头
        /// </summary>
        public string m_camera;
        /// <summary>
        /// 音效
        /// </summary>
        public ArrayList m_soundID;
        /// <summary>
        /// 特效
        /// </summary>
        public ArrayList m_effectID;
        string m_effectDescription;

        public float m_selfDamage;
        public int m_BuySkillLimitLv;

        /// <summary>
        /// Creates every ArrayList and seeds m_Attribute with empty lists for ENEMY and PLAYER, so
        /// GetSkillAttribute works for those two role types at once. Any other ROLE_TYPE has no
        /// entry, and indexing it throws KeyNotFoundException.
        /// </summary>
        public SkillInfo()
            : base()
        {
            m_effect = new ArrayList();
            m_attributeLimit = new ArrayList();
            m_appendEffect = new ArrayList();
            m_soundID = new ArrayList();
            m_effectID = new ArrayList();
            m_Attribute.Add(ROLE_TYPE.ENEMY, new System.Collections.Generic.List<CSDatabase.SkillEffect>());
            m_Attribute.Add(ROLE_TYPE.PLAYER, new System.Collections.Generic.List<CSDatabase.SkillEffect>());
        }

        private int m_skilllv;
        /// <summary>
        /// Assigning the level immediately rewrites m_value on every effect in m_effect and
        /// m_attributeLimit through CalValue; the getter only returns the stored level.
        /// </summary>
        public int skilllv
        {
            get
            {
                return m_skilllv;
            }
            set
            {
                m_skilllv = value;
                CalValue();
            }
        }

        /// <summary>
        /// Linear scan of the list for RoleType that returns the first effect with a matching
        /// attribute type, or null when none matches, so callers must check for null.
        /// </summary>
        public CSDatabase.SkillEffect GetSkillAttribute(ROLE_TYPE RoleType, SkillAttributeType Type)
        {
            foreach (var each in m_Attribute[RoleType])
            {
                if (each.m_AttributeType == Type)
                {
                    return each;
                }
            }
            return null;
        }
        /// <summary>
        /// 计算技能效果
        /// </summary>
        public ArrayList CalEffect(ArrayList effect, int lv)
        {
            foreach (SkillEffect skillEffect in effect)
            {
                skillEffect.m_value = skillEffect.m_value_base;
                if (lv > 0)
                {
                    skillEffect.m_value += (lv - 1) * skillEffect.m_value_add;
                }
            }

            return effect;
        }
        /// <summary>
        /// 通过技能基础属性计算技能强化效果
        /// </summary>
        void CalValue()
        {
            // CalEffect returns the list it was given, so these assignments keep the same
            // ArrayList objects, and both lists move to the new level together.
            m_effect = CalEffect(m_effect,skilllv);
            m_attributeLimit = CalEffect(m_attributeLimit, skilllv);
        }

        /// <summary>
        /// Builds display text for the effects in m_effect, using the colour tags that the text
        /// already carries in square brackets. Effects whose m_type has no entry in
        /// CSDatabase.instance.m_effectDescription are skipped. Each matched effect opens with the
        /// colour tag and shows its template with the value inserted.
        /// </summary>
        public string GetEffectDescription(Color textColor, string optionText, bool nextLv = false)
        {
            byte r = (byte)textColor.r;
            byte g = (byte)textColor.g;
            byte b = (byte)textColor.b;

            // Each float component is cast straight to byte, dropping any fraction, and written as
            // two upper-case hex digits inside square brackets.
            string hexa = "[" + r.ToString("X2") + g.ToString("X2") + b.ToString("X2") + "]";

            string result = string.Empty;

            int i = 0;
            foreach (var each in m_effect)
            {
                var typevalue = each as SkillEffect;
                if (CSDatabase.instance.m_effectDescription.ContainsKey(typevalue.m_type))
                {
                    // The separator goes only between matched entries, so skipped effects leave no
                    // doubled separators.
                    if (result != string.Empty)
                    {
                        result += optionText;
                    }

                    result += hexa;
                    // 强化后技能效果
                    SkillEffectType dataone = CSDatabase.instance.m_effectDescription[typevalue.m_type];
                    string content;
                    // 显示下一等级数值
                    if (nextLv)
                    {
                        // string.Replace swaps every "x" in the template, not just the first, so a
                        // template should contain x only where the number goes. With nextLv the
                        // number shown is m_value + m_value_add, the value one level up: m_value 8
                        // and add 1.5 show 9.5. The number sits in its own green tag, and the
                        // outer colour tag is reopened after it.
                        content = dataone.m_Content.Replace("x", "[-][00CC00]" + (typevalue.m_value + typevalue.m_value_add).ToString() + "[-]" + hexa);
                    }
                    else
                    {
                        content = dataone.m_Content.Replace("x", "[-][00CC00]" + typevalue.m_value.ToString() + "[-]" + hexa);
                    }
                    
                    result += content;
                }

                i++;
            }

            // result starts as string.Empty and is never set to null, so the closing [-] is always
            // appended, and the text is just "[-]" when no effect matched.
            if (result != null)
            {
                result += "[-]";
            }

            return result;
        }
    }

    public class SkillTable : Dictionary<string, SkillInfo>
    {
        
    }

    public class SkillEffectType
    {
        public int m_index;
        public string m_Content;
        public string m_Icon;
    }

    //对物件进行排序
    public class SkillDoingComparer : IComparer
    {
        /// <summary>
        /// Same numeric id ordering as ItemDoingComparer, applied to SkillInfo objects; their ids
        /// must be integer text within the int range.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (!(x is CSDatabase.SkillInfo) || !(y is CSDatabase.SkillInfo))
            {
                return 0;
            }

            var p1 = (CSDatabase.SkillInfo)x;
            var p2 = (CSDatabase.SkillInfo)y;

            int id1 = int.Parse(p1.m_id);
            int id2 = int.Parse(p2.m_id);

            if (id1 < id2)
            {
                return -1;
            }
            if (id1 > id2)
            {
                return 1;
            }
            
            return 0;
        }
    }

    public class SkillPointCost
    {
        public int m_lv;
        public int m_cost;
    }

    public class SkillPointCostTable : Dictionary<int, SkillPointCost>
    {

    }
    /// <summary>
    /// One line of a story scene: left, middle and right role slots with their faces, the speaking
    /// role index, the text and a CG name.
    /// </summary>
    public class StoryItem
    {
        //人物BGM
        public string m_RoleAudio;

        //显示类型 0 显示,1 黑,2 灰,3 红
        public string m_RoleL;

        public string m_RoleM;

        public string m_RoleR;

        public int m_TalkRole;

        public string m_Talk;

        public string m_CG;

        public string m_FaceL;

        public string m_FaceM;

        public string m_FaceR;

        public string m_RoleUse;
    }

    /// <summary>
    /// Story lines grouped under an int key, in separate maps for the opening and ending data. The
    /// ArrayLists are untyped, so readers must cast each element.
    /// </summary>
    public class RoleStoryContent
    {
        public Dictionary<int, ArrayList> m_StoryBeginData = new Dictionary<int, ArrayList>();
        public Dictionary<int, ArrayList> m_StoryEndData = new Dictionary<int, ArrayList>();
    }

    /// <summary>
    /// 套装信息
    /// </summary>
    public class SuitInfo : BaseInfo
    {
        /// <summary>
        /// 组成套装的装备
        /// </summary>
        public string[] m_equip = new string[6];
        /// <summary>
        /// 装备数量条件
        /// </summary>
        public int m_condition;
        
        /// <summary>
        /// Skill attached to the suit; it stays null until assigned.
        /// </summary>
        public SkillInfo m_skillInfo;

        public string m_RoleChange;
    }

    /// <summary>
    /// 套装表
    /// </summary>
    public class SuitTable : Dictionary<string, SuitInfo>
    {

    }
    /// <summary>
    /// 技能表
    /// </summary>
    public class SuitSkill : Dictionary<string, SuitInfo>
    {

    }
    /// <summary>
    /// 開啟、教學、鎖
    /// </summary>
    public class CSTutorialAndLock 
    {
        /// <summary>
        /// 編號、選項
        /// </summary>
        public string m_ID;
        /// <summary>
        /// 教學、開啟、鎖
        /// </summary>
        public CSDatabase.TutorialAndLockType m_Type;
        /// <summary>
        /// 章節需要通關、ViP等級
        /// </summary>
        public int m_Value;
        /// <summary>
        /// 有教學
        /// </summary>
        public bool m_HasTutorial;
        /// <summary>
        /// 有提示
        /// </summary>
        public bool m_HasNotice;
        /// <summary>
        /// 提示解鎖的內容
        /// </summary>
        public string m_Note;
        public string m_LanguageKey;
        public int m_AtlasIndex;
        public string m_SpriteName;
        public string m_Explanation;
    }

    /// <summary>
    /// VIP
    /// </summary>
    public class CSVIP
    {
        /// <summary>
        /// VIP等級
        /// </summary>
        public int m_Level;
        /// <summary>
        /// 購買AP的次數
        /// </summary>
        public int m_BuyApTimes;
        /// <summary>
        /// 購買訓練次數
        /// </summary>
        public int m_BuyTrainingTimes;
        /// <summary>
        /// 最大訓練點數
        /// </summary>
        public int m_TrainingPointMax;
        /// <summary>
        /// 購買PVP次數
        /// </summary>
        public int m_BuyPvpTimes;
        /// <summary>
        /// 關卡失敗後可重新挑戰的次數
        /// </summary>
        public int m_LevelRestartTimes;
        /// <summary>
        /// 技能組
        /// </summary>
        public int m_SkillAmount;
        /// <summary>
        /// 換金次數
        /// </summary>
        public int m_ChangeCoinTimes;
        /// <summary>
        /// 該Vip等級、每日需要該說領取禮物
        /// </summary>
        public string m_MissionID;
        /// <summary>
        /// elife關卡重新挑戰
        /// </summary>
        public int m_EliteBattleRestartTimes;
        /// <summary>
        /// 技能欄位
        /// </summary>
        public int m_InitSkillAmount;
    }

    /// <summary>
    /// One level step of a skill upgrade price. m_Level defaults to 1, and GetSkillLevelCost
    /// matches rows on m_Level == level + 1, so index 0 looks for m_Level 1.
    /// </summary>
    public class LevelUpSkillCost
    {
        /// <summary>
        /// 所需訓練點
        /// </summary>
        public int m_TrainPointRequire;
        /// <summary>
        /// 所需GCoin
        /// </summary>
        public int m_CoinRequire;
        /// <summary>
        /// 等級對應
        /// </summary>
        public int m_Level = 1;

    }

    /// <summary>
    /// Maps a mode code string to its list of level costs; GetSkillLevelCost is the reader that
    /// walks these lists.
    /// </summary>
    public class LevelUpSkillCostTable : Dictionary<string, List<LevelUpSkillCost>>
    {

    }




    /// <summary>
    /// Normal:地下拳場,OutSide:選手宿舍
    /// </summary>
    public enum CSChapterType
    {
        /// <summary>
        /// Values are fixed and not contiguous, so an int cast to this enum is accepted even when
        /// it matches no name. Elite shares the value 31 with EliteBattle, so both names compare
        /// equal, cannot both appear as switch cases, and ToString may print either name.
        /// </summary>
        Noraml = 10,
        OutSide = 15,
        Special = 16,
        NPC = 18,
        PVP = 19,
        EliteBattle = 31,
        Dream = 32,
        Assassin = 80,

        // Older name of EliteBattle.
        Elite = EliteBattle,
        // Time-limit chapters: no chapter id of the tables has this type.
        TimeLimit = 17,
    }

    public enum CSOutSideType
    {
        None,
        Show,
        Bouns
    }

    public enum CSSpecialType
    {
        None,
        Jab,
        Hook,
        UpperCut,
        Dodge
    }

    public enum AIBehaviorMode
    {
        Real,
        Dummy,
    }

    /// <summary>
    /// Returns the cost row for a zero-based level within a mode code, or null. It first rejects
    /// unknown codes and indexes outside 0 to Count - 1, then tries data[level] directly, which
    /// hits when the list is sorted with consecutive m_Level values from 1; otherwise it scans the
    /// whole list for m_Level == level + 1.
    /// </summary>
    public CSDatabase.LevelUpSkillCost GetSkillLevelCost(string modecode, int level)
        {
            if (!m_LevelUpSkillCostTable.ContainsKey(modecode))
            {
                return null;
            }
            // The bound comes from the list count, not the m_Level values. With levels 1, 2 and 4,
            // index 3, which wants m_Level 4, is rejected here even though that row exists.
            if (level < 0 || level >= m_LevelUpSkillCostTable[modecode].Count)
            {
                return null;
            }
            List<CSDatabase.LevelUpSkillCost> data = m_LevelUpSkillCostTable[modecode];

            var temp = data[level];

            // Example: level 2 looks for m_Level 3. In a list ordered 1, 2, 3, data[2] matches at
            // once; in a list ordered 3, 1, 2, the direct check fails and the scan finds index 0.
            if (temp.m_Level == level + 1)
                return temp;
            else
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i].m_Level == level+1)
                        return data[i];
                }
            }
            // Reached when no row carries the needed m_Level, for instance when a duplicate level
            // takes the place of a missing one.
            return null;
        }
}
