/*
 * Static constants and helpers shared by gameplay and UI code: attribute thresholds and caps,
 * direction tables for state changes, colours, builders for asset names and localized labels,
 * fight-mode button visibility, a numeric encoding of AI types, reward multipliers and the outfit
 * model to show for each chapter step. The class keeps no state of its own; the helpers read only
 * the statics of other managers. Related methods agree through shared formats: the AI id encoder
 * and its three decoders share one layout, and the Hashtable builders use the keys "Direction",
 * "RoleState", "ActionIndex" and "Timer".
 */
using System.Collections;
using UnityEngine;

public class CSGlobalScript : MonoBehaviour
{
    /// <summary>
    /// Fixed at 130, above the 100 of s_StandardAttributeValue; s_NormalAndWeakAttributeValue sits
    /// below it at 70.
    /// </summary>
    public static float s_PositiveAndNormalAttributeValue
    {
        get
        {
            return 130.0f;
        }
    }

    public static float s_NormalAndWeakAttributeValue
    {
        get
        {
            return 70.0f;
        }
    }

    public static float s_StandardAttributeValue
    {
        get
        {
            return 100.0f;
        }
    }

    /* Max Star Count */
    public static int s_MaxStarCount
    {
        get
        {
            return 5;
        }
    }

    public static int s_MaxBaseTrainPoint
    {
        get
        {
            return 10;
        }
    }

    /* Max Item Count in Inventory */
    public static int s_MaxItemCount
    {
        get
        {
            return 999;
        }
    }

    /* Blocking Direction Right Orientation Parameter */
    public static Hashtable s_RightDefaultParameter
    {
        get
        {
            // Every access builds a new Hashtable, so a caller that adds keys or changes
            // "Direction" does not affect what the next caller gets.
            Hashtable _DefaultParameter = new Hashtable();
            _DefaultParameter.Add("Direction", DIRECTION_TYPE.RIGHT);

            return _DefaultParameter;
        }
    }

    /* Blocking Direction Center Orientation Parameter */
    public static Hashtable s_CenterDefaultParameter
    {
        get
        {
            Hashtable _DefaultParameter = new Hashtable();
            _DefaultParameter.Add("Direction", DIRECTION_TYPE.CENTER);

            return _DefaultParameter;
        }
    }

    /* Blocking Direction Left Orientation Parameter */
    public static Hashtable s_LeftDefaultParameter
    {
        get
        {
            Hashtable _DefaultParameter = new Hashtable();
            _DefaultParameter.Add("Direction", DIRECTION_TYPE.LEFT);

            return _DefaultParameter;
        }
    }
    #region Color

    public static Color s_ButtonTextColor
    {
        get
        {
            return new Color(1.0f, 1.0f, 1.0f);
        }
    }

    public static Color s_AttributePositiveColor
    {
        get
        {
            // 255f / 255f is 1, so this is RGB (0, 1, about 0.27) with alpha left at 1.
            return new Color(0f, 255f / 255f, 70f / 255f);
        }
    }

    public static Color s_AttributeNegativeColor
    {
        get
        {
            return new Color(1.0f, 0.0f, 0.0f);
        }
    }

    #endregion

    #region KO Lose
    /* KO Lose Parameter */
    public static Hashtable s_KOLoseParameter(ROLE_STATE SetState, int ActionIndex)
    {
        // Packs the target state and action index under "RoleState" and "ActionIndex" in a new
        // table on each call.
        Hashtable _Parameter = new Hashtable();
        _Parameter.Add("RoleState", SetState);
        _Parameter.Add("ActionIndex", ActionIndex);

        return _Parameter;
    }
    #endregion

    #region OnHit 系列
    /* OnHit Parameter */
    public static Hashtable s_HitParameter(DIRECTION_TYPE dir, ROLE_STATE SetState)
    {
        Hashtable _Parameter = new Hashtable();
        _Parameter.Add("Direction", dir);
        _Parameter.Add("RoleState", SetState);

        return _Parameter;
    }

    /* Dizzy Parameter */
    public static Hashtable s_DizzyParameter(DIRECTION_TYPE dir, float time)
    {
        // The dizzy duration is stored as a float under "Timer", next to the direction.
        Hashtable _Parameter = new Hashtable();
        _Parameter.Add("Direction", dir);
        _Parameter.Add("Timer", time);

        return _Parameter;
    }
    #endregion

    #region OnForSkill 系列
    /* ForSkill Parameter */
    public static Hashtable s_ForSkillParameter(int ActionIndex)
    {
        Hashtable _Parameter = new Hashtable();
        _Parameter.Add("ActionIndex", ActionIndex);

        return _Parameter;
    }
    #endregion

    #region CheckBox
    /// <summary>
    /// Picks one of two fixed name strings from the flag.
    /// </summary>
    public static string s_GetCheckbox(bool enabled)
    {
        if (enabled == true)
        {
            return "checkbox_blue";
        }
        else
        {
            return "checkbox_gray";
        }
    }
    #endregion

    #region F 字體

    /// <summary>
    /// Names are prefix plus index, so the int and string overloads agree for the same digits: 3
    /// and "3" both give "UI_FText_Hit3". The Blue and Gray variants differ only in prefix.
    /// </summary>
    public static string s_GetFText_Red(int index)
    {
        return "UI_FText_Hit" + index.ToString();
    }

    public static string s_GetFText_Red(string index)
    {
        return "UI_FText_Hit" + index;
    }

    public static string s_GetFText_Blue(int index)
    {
        return "UI_FTextB_Hit" + index.ToString();
    }

    public static string s_GetFText_Blue(string index)
    {
        return "UI_FTextB_Hit" + index;
    }

    public static string s_GetFText_Gray(int index)
    {
        return "UI_FTextG_Hit" + index.ToString();
    }

    public static string s_GetFText_Gray(string index)
    {
        return "UI_FTextG_Hit" + index;
    }

    #endregion
    #region [FightFly] 戰鬥中游標
    /// <summary>
    /// Each known mode maps to its own localization key; any other value, such as NONE, falls back
    /// to the "FightMode" key.
    /// </summary>
    public static string s_FightModeText(CSDatabase.FIGHTMODE FightMode)
    {
        switch (FightMode)
        {
            case CSDatabase.FIGHTMODE.ATTACK:
                return Localization.Get("BattleHelp_Attack");
            case CSDatabase.FIGHTMODE.DODGE:
                return Localization.Get("BattleHelp_Dodg");
            case CSDatabase.FIGHTMODE.DEFENSE:
                return Localization.Get("BattleHelp_Defense");
            default:
                return Localization.Get("FightMode");
        }
    }

    public static string s_FightModeIcon(CSDatabase.FIGHTMODE FightMode)
    {
        // Modes without a case get string.Empty instead of an icon name.
        switch (FightMode)
        {
            case CSDatabase.FIGHTMODE.ATTACK:
                return "H_button_05";
            case CSDatabase.FIGHTMODE.DODGE:
                return "H_button_04";
            case CSDatabase.FIGHTMODE.DEFENSE:
                return "H_button_06";
            default:
                return string.Empty;
        }
    }

    public static string s_FightFistText(CSDatabase.FISTTYPE FightFist)
    {
        switch (FightFist)
        {
            case CSDatabase.FISTTYPE.JAB:
                return Localization.Get("BattleHelp_Jab");
            case CSDatabase.FISTTYPE.HOOK:
                return Localization.Get("BattleHelp_Hook");
            case CSDatabase.FISTTYPE.UPPER:
                return Localization.Get("BattleHelp_UpperCut");
            default:
                return Localization.Get("FightFist");
        }
    }

    public static string s_FightFistIcon(CSDatabase.FISTTYPE FightFist)
    {
        switch (FightFist)
        {
            case CSDatabase.FISTTYPE.JAB:
                return "H_button_01";
            case CSDatabase.FISTTYPE.HOOK:
                return "H_button_02";
            case CSDatabase.FISTTYPE.UPPER:
                return "H_button_03";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The argument is the speed multiplied by ten, so 1.5× is passed as 15 and gives
    /// "UI_timespeed_15".
    /// </summary>
    public static string s_FightIcon_TimeSpeed(int Speed_Multiply_Ten)
    {
        return "UI_timespeed_" + Speed_Multiply_Ten.ToString();
    }
    #endregion

    /* Fight Mode Button */
    public static bool s_FightModeDisplay(int type)
    {
        // The type argument selects the clasp (0), button2 (1) or button1 (2), as the case
        // comments mark. The BattleAI tutorial shows everything, and any other tutorial hides
        // everything outside GAMEING, before the chapter type is checked.
        if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
        {
            return true;
        }

        if (CSTutorialManager.Instance.IsInTutorial() == true && CSGameManager.s_GameState != GAMESTATE.GAMEING)
        {
            return false;
        }

        switch (CSGameManager.s_ChapterData.m_Type)
        {
            case CSDatabase.CSChapterType.Noraml:
                // Counts the entries in m_Evaluate equal to 1 or 2; {1, 2, 0} gives 2, which,
                // together with m_PosType 1, shows both buttons.
                int starCount = 0;
                foreach (int goalStar in CSGameManager.s_ChapterData.m_Evaluate)
                {
                    if (goalStar == 1 || goalStar == 2)
                    {
                        starCount += 1;
                    }
                }
                switch (type)
                {
                    /* 顯示 fight mode clasp */
                    case 0:
                        return true;
                    /* 顯示 fight mode button2 */
                    case 1: 
                        if (starCount >=2 && CSGameManager.s_ChapterData.m_PosType == 1)
                            return true;
                        else
                            return false;
                    /* 顯示 fight mode button1 */
                    case 2: 
                        if (starCount >= 2 && CSGameManager.s_ChapterData.m_PosType == 1)
                            return true;
                        else
                            return false;
                }
                break;
            case CSDatabase.CSChapterType.Elite:
            case CSDatabase.CSChapterType.TimeLimit:
                switch (type)
                {
                    /* 顯示 fight mode clasp */
                    case 0:
                        return true;
                    /* 顯示 fight mode button2 */
                    case 1:
                        return true;
                    /* 顯示 fight mode button1 */
                    case 2:
                        return true;
                }
                break;
            // In PVP the clasp is hidden, button2 always shows, and button1 shows only during
            // GAMEING.
            case CSDatabase.CSChapterType.PVP:
                switch (type)
                {
                    /* 顯示 fight mode clasp */
                    case 0:
                        return false;
                    /* 顯示 fight mode button2 */
                    case 1:
                        return true;
                    /* 顯示 fight mode button1 */
                    case 2:
                        if (CSGameManager.s_GameState == GAMESTATE.GAMEING)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                }
                break;
            default:
                switch (type)
                {
                    /* 顯示 fight mode clasp */
                    case 0:
                        return true;
                    /* 顯示 fight mode button2 */
                    case 1:
                        return false;
                    /* 顯示 fight mode button1 */
                    case 2:
                        return false;
                }
                break;
        }

        // Any type other than 0, 1 or 2 reaches this point and is hidden.
        return false;
    }

    #region AIType
    public static CSDatabase.AIBehaviorMode s_FightAIGroup(int typeId)
    {
        // Undoes the layout built by s_FightAIType: (1023 − 1001) / 9 = 2, so id 1023 belongs to
        // group 2.
        typeId -= 1001;
        typeId /= 9;

        return (CSDatabase.AIBehaviorMode)typeId;
    }

    public static int s_FightAIType(CSDatabase.FIGHTMODE mode, CSDatabase.FISTTYPE fist, CSDatabase.AIBehaviorMode groupType)
    {
        // The id is 1000 + group × 9 + fist (1–3) + mode offset (0, 3 or 6); group 2 with HOOK and
        // DODGE gives 1000 + 18 + 2 + 3 = 1023. A fist or mode outside the three cases adds
        // nothing.
        int type = 1000 + (int)groupType * 9;
        switch (fist)
        {
            case CSDatabase.FISTTYPE.JAB:
                type += 1;
                break;
            case CSDatabase.FISTTYPE.HOOK:
                type += 2;
                break;
            case CSDatabase.FISTTYPE.UPPER:
                type += 3;
                break;
        }
        switch (mode)
        {
            case CSDatabase.FIGHTMODE.ATTACK:
                type += 0;
                break;
            case CSDatabase.FIGHTMODE.DODGE:
                type += 3;
                break;
            case CSDatabase.FIGHTMODE.DEFENSE:
                type += 6;
                break;
        }

        return type;
    }

    public static CSDatabase.FIGHTMODE s_FightAIMode(int typeId)
    {
        typeId -= 1001;
        // For 1023, (1023 − 1001) % 9 = 4 and 4 / 3 = 1, giving (FIGHTMODE)2.
        typeId %= 9;
        int type = typeId / 3;
        // Below 1001, C#'s % keeps the dividend's sign, so the quotient can be negative: 995 gives
        // −6 % 9 = −6 and −6 / 3 = −2, so type + 1 is −1 and NONE is returned.
        if (type + 1 > 0 && type + 1 <= 3)
        {
            return (CSDatabase.FIGHTMODE)(type + 1);
        }
        else
        {
            return CSDatabase.FIGHTMODE.NONE;
        }
    }

    public static CSDatabase.FISTTYPE s_FightAIFist(int typeId)
    {
        typeId -= 1001;
        typeId %= 9;
        // The low part picks the fist: for 1023, 4 % 3 = 1 gives (FISTTYPE)2.
        int type = typeId % 3;
        if (type + 1 > 0 && type + 1 <= 3)
        {
            return (CSDatabase.FISTTYPE)(type + 1);
        }
        else
        {
            return CSDatabase.FISTTYPE.NONE;
        }
    }
    #endregion

    /* s_SendPacketRate  */
    public static ArrayList s_SendPacketRate()
    {
        // Returns four doubles in a fixed order: coin, charexp, roleexp, contribution. The callers
        // index by position, so the order must stay.
        ArrayList SendPacketRate = new ArrayList();

        // Percent bonus to a multiplier, capped at 3: a Buff_AddCoin of 50 gives 1.5, and one of
        // 250 would give 3.5, which is clamped to 3.
        double coin = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_BattleSkill_Passive.Buff_AddCoin * 0.01;
        if (coin > 3)
        {
            coin = 3;
        }
        SendPacketRate.Add(coin);

        // charexp is built from m_AddRoleExp and roleexp from m_AddPlayerExp; both are capped at
        // 2.5.
        double charexp = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddRoleExp * 0.01;
        if (charexp > 2.5)
        {
            charexp = 2.5;
        }
        SendPacketRate.Add(charexp);

        double roleexp = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01;
        if (roleexp > 2.5)
        {
            roleexp = 2.5;
        }
        SendPacketRate.Add(roleexp);

        double contribution = 1;
        if (contribution > 3)
        {
            contribution = 3;
        }
        SendPacketRate.Add(contribution);

        return SendPacketRate;
    }

    #region 換裝-章節道具
    /* Use This Chapter Angry */
    public static int s_GetChapterStepAngry(int chapterId)
    {
        // Only the last digit of the id matters: 0 → 0, 1 → 25, 2 → 50, 3 → 100, and any other
        // digit gives 0. Id 10213 ends in 3 and gives 100; a negative id leaves a negative
        // remainder and also gives 0.
        chapterId %= 10;
        int _Value = 0;
        switch (chapterId)
        {
            case 0:
                _Value = 0;
                break;

            case 1:
                _Value = 25;
                break;

            case 2:
                _Value = 50;
                break;

            case 3:
                _Value = 100;
                break;
        }

        return _Value;
    }

    /* GetChapter StepModel */
    public static string s_GetChapterStepModel(PART part, CSDatabase.InventoryInfo equipInfo, CSDatabase.ChapterInfo chapterInfo, bool useStep = true)
    {
        /* Over Write */
        string _Result = string.Empty;
        // The result starts from the equipped model, but HEADGEAR and PANTS are cleared to empty
        // before any step rule. Each of the following checks returns this base value unchanged:
        // useStep false, a null chapter, a chapter that is not Noraml, m_PosType other than 1,
        // CSTryWearing.s_TestShow, or a negative m_BrokenMoldeHP.
        if (equipInfo != null)
        {
            _Result = equipInfo.m_model;
        }

        /* Over Write Default */
        if (part == PART.HEADGEAR)
        {
            _Result = string.Empty;
        }
        if (part == PART.PANTS)
        {
            _Result = string.Empty;
        }

        if (useStep == false)
        {
            return _Result;
        }

        if (chapterInfo == null)
        {
            return _Result;
        }

        //練習賽只有普通關卡才會有這段
        //例外，如果是去擺在打折台上看的預覽則不套用
        if (chapterInfo.m_Type != CSDatabase.CSChapterType.Noraml)
        {
            return _Result;
        }
        if (chapterInfo.m_PosType != 1)
        {
            return _Result;
        }
        if (CSTryWearing.s_TestShow)
        {
            return _Result;
        }

        if (CSDataCenter.s_instance.m_BrokenMoldeHP < 0)
        {
            return _Result;
        }

        // The step is the last digit of the chapter id. For id 1052 (step 2), BIKINI gets
        // m_BrokenModel + "_B1" and PANTS gets m_model + "_B2". Step 3 gives BIKINI the bare
        // m_BrokenModel and PANTS null, and step 0 sets CLOTH and DECORATION and loads HEADGEAR
        // from the chapter's m_HeadgearId. Some branches return null rather than empty, and the
        // bikini and step-2 pants branches require equipInfo.
        int Step = chapterInfo.m_ID % 10;

        if (Step == 0 && part == PART.CLOTH)
        {
            _Result = "000000";
        }
        else if (Step == 0 && part == PART.DECORATION)
        {
            _Result = null;
        }
        else if (Step == 0 && part == PART.HEADGEAR)
        {
            CSDatabase.InventoryInfo InfoInventory = CSDatabase.instance.GetInventoryInfoById(chapterInfo.m_HeadgearId);
            if (InfoInventory != null)
            {
                _Result = InfoInventory.m_model;
            }
        }
        else if (Step == 2 && part == PART.BIKINI && equipInfo != null)
        {
            _Result = equipInfo.m_BrokenModel + "_B1";
        }
        else if (Step == 3 && part == PART.BIKINI && equipInfo != null)
        {
            _Result = equipInfo.m_BrokenModel;
        }
        else if (Step == 2 && part == PART.PANTS && equipInfo != null)
        {
            _Result = equipInfo.m_model + "_B2";
        }
        else if (Step == 3 && part == PART.PANTS)
        {
            _Result = null;
        }

        return _Result;
    }
    #endregion
}
