/*
 * Declares the enums that the partial class CSDatabase uses to type its data, so other code refers
 * to them as CSDatabase.X. Most start at 0 or at an explicit None, and the implicit values count
 * up from there. Several use explicit values with gaps, and some end in a Max member that equals
 * the number of members before it. Some enums name similar things in a different order, so their
 * numbers do not convert directly from one to the other.
 */
using UnityEngine;
using LitJson;
using System.Xml.Serialization;

public partial class CSDatabase
{
    public enum ChapterConditionType
    {
        Default = 0,
        CumulativeDamage,
        RateOfDodgeSuccess,
        LimitBeKnockDownCount,
        RateOfHit,
        LimitGameTimer,
        CumulativeKnockDownCount,
        MaxHitDamage,
        LimitBeDizzyCount,
        CumulativeDizzyCount
    }

    public enum CostType
    {
        PVP_CD = 0,
        PVP_Times,
        BuyAP,
        ResetLevel,
        PassLevel,
        TrainingPoint,
        Lottery_Virtual,
        Lottery_Choice,
        Lottery_Normal,
        StoreRefresh_Normal,
        StoreRefresh_PVP,
        SlotRemove,
        ChangeCoin,
        TrainBasePointCost,
        EquipQualityUp,
        BuyBlood,
        StoreRefresh_Elite,
        EliteBattleReset,
        PlusBuffGeneral,
        PlusBuffVirtual,
        /// <summary>
        /// Max equals 20, the number of cost kinds before it.
        /// </summary>
        Max
    }


    // 技能效果類型 (SkillEffect.m_type): 持續傷害的百分比效果
    public enum EffectType
    {
        /// <summary>
        /// The values are explicit, 2 and 3, so they match the stored skill-effect type numbers
        /// rather than positions.
        /// </summary>
        Burnning = 2,
        Poison = 3,
    }

    public enum EquipOrder
    {
        /// <summary>
        /// In this order Waist is 3 and Shoes is 4. InventoryType starts at None = 0 and has Shoes
        /// 4 and Waist 5, so the two enums cannot be cast into each other.
        /// </summary>
        Hair,
        Bikini,
        Gloves,
        Waist,
        Shoes,
        Accessory,
        Skill,
        Skill2,
        PassiveSkill,
        Max,
    }

    public enum EventTimeCode
    {
        None = 0,
        Get_AP,
        Normal_Market_Refresh,
        PVP_Market_Refresh
    }

    public enum FIGHTMODE
    {
        NONE,
        ATTACK,
        DODGE,
        DEFENSE
    }

    public enum FISTTYPE
    {
        NONE,
        JAB,
        HOOK,
        UPPER
    }
    /// <summary>
    /// Members are bit values, except Blueprint. Blueprint is 5, the same bits as Equipment |
    /// Supply, so a bit test for either of those also matches it.
    /// </summary>
    public enum FragmentType
    {
        None = 0,
        Equipment = 1 << 0,
        Accessory = 1 << 1,
        Supply = 1 << 2,
        Blueprint = 5,

    }

    public enum InventoryType
    {
        None = 0,
        Hair,
        Bikini,
        Gloves,
        Shoes,
        Waist,
        Accessory,
        Headgear,
    }

    public enum ItemEffectCode
    {
        None = 0,
        Exp1,
        Exp2,
        Gold1,
        Gold2,
        Activity,
        Components,
        Blueprint,
        PassTicket,
        Vip_Day,
        Training,
        Fukubukuro,
        GashaponTicket,
        Vip_Month,
        Vip_Week,
        Max
    }

    public enum LockType
    {
        None = 0,
        EquipGloves,
        EquipSuit,
        EquipShoes,
        Lottery,
        UseAccessory,
        Battle,
        TrainBaseAttribute,
        TrainSkill,
        KnowElite,
        OutSide,
        Special,
        PVP,
        EquipStarUp,
        UpgradeQuality,
        Store,
        ExchangeCoin,
        Supply_Trainer,
        Supply_Physician,
        Supply_CheerTeam,
        Supply_Campstool,
        Supply_Guard,
        ChangeRole,
        CombineAccessory,
        Skill2,
        EliteBattle,
        BoxingCombo,
        KnowBlueprint,
        Friend,
        BattleButton,
        BattleFree1,
        BattleFree2,
        BattleAI,
        MissionDaily,
    }

    public enum LogisticsType
    {
        None = 0,
        ProtectionStaff,
        Trainer,
        Cheerleading,
        Mouthguard,
        FoldingStool,
    }

    /// <summary>
    /// Numbering starts at 1, so 0 is not a named message type.
    /// </summary>
    public enum MessageInfoType
    {
        Loading = 1,
        NPC = 2,
        NPC_Win = 3,
        NPC_Lose = 4,
        NPC_RunAway = 5
    }

    public enum MissionCycleType
    {
        None,
        Mission,
        Daily,
    }

    public enum MissionState
    {
        Doing,
        Finish,
        GetFinish,
    }

    /// <summary>
    /// Numbering starts at 1 and counts up implicitly, so PVP is 19 and EliteBattle is 20.
    /// </summary>
    public enum MissionType
    {
        BuyRole = 1,
        Level_Normal,
        Level_Elite,
        AdvancedEquip,
        CollectionEquip,
        Manufacture,
        HallRoadLv,
        NPC,
        CoinChange,
        Lottery,
        SkillUpgrade,
        GetAP,
        Monthly,
        Level_NormalElite,
        Level_NormalNoT,
        Level_EliteNoT,
        Level_OutSide,
        Level_Special,
        PVP,
        EliteBattle,
    }

    /// <summary>
    /// The codes leave gaps: 9–10 and 14–20 are unnamed, and the speed codes start at 11 and the
    /// crit codes at 21.
    /// </summary>
    public enum PropertyCode
    {
        Jab = 1,
        Hook,
        Upper,
        Spirit,
        Vigor,
        Defense_Jab,
        Defense_Hook,
        Defense_Upper,
        Speed_Jab = 11,
        Speed_Hook,
        Speed_Upper,
        CritLV = 21,
        BloodReply,
        CritDamage,
        BloodAddition
    }

    /// <summary>
    /// A dense 0-based counterpart of PropertyCode, with Max = 15 as a count. The numbers differ,
    /// for example Speed_Jab is 11 while Index_Speed_Jab is 8, so converting between them needs a
    /// mapping.
    /// </summary>
    public enum PropertyCodeIndex
    {
        Index_Jab,
        Index_Hook,
        Index_Upper,
        Index_Spirit,
        Index_Vigor,
        Index_Defense_Jab,
        Index_Defense_Hook,
        Index_Defense_Upper,
        Index_Speed_Jab,
        Index_Speed_Hook,
        Index_Speed_Upper,
        Index_CritLV,
        Index_BloodReply,
        Index_CritDamage,
        Index_BloodAddition,
        Max
    }

    public enum QualityCode
    {
        Gray,
        White,
        Green,
        Blue,
        Purple,
        Golden,
        Red
    }

    /// <summary>
    /// SS is 0 and D is 5, so a smaller value means a higher rank. Max is 6.
    /// </summary>
    public enum RareType
    {
        SS = 0,
        S,
        A,
        B,
        C,
        D,
        Max
    }

    public enum SkillAttributeType
    {
        Damage,
        Success,
        Cost,
        HpLess,
        CDTime,
        Append
    }

    public enum SkillType
    {
        None = 0,
        Initiative,
        Passive,
        /// <summary>
        /// Foul is set to 5 explicitly, so 3 and 4 are not named skill types.
        /// </summary>
        Foul = 5,
    }

    public enum Talk_Type
    {
        ENEMY,
        PLAYER,
        NONE
    }

    public enum TutorialAndLockType
    {
        Create,
        Chapter,
        Level,
        EnoughItem,
        Mission,
        None
    }
}
