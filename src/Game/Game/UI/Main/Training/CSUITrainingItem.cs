/*
 * Each instance is one row of the training list, and one row can show either a base attribute or a
 * skill. Either Init overload fills the row's name, level and price and writes them to the labels.
 * The attribute overload reads the level from the shared role data in CSDataCenter and the price
 * from the TrainBasePointCost table. OnUpgradeClick checks level, skill points and coins, then
 * either asks for confirmation or sends the request through CSUITrainingContents. Refresh then
 * applies the result locally: it spends one point and the price, raises the stat and the row's
 * level, reprices the row and plays a bounce. DoTutorial moves the TrainBaseAttribute tutorial
 * forward on success or ends it on failure.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUITrainingItem : MonoBehaviour
{
    // ==================== public property ====================

    //能力強化或技能
    [SerializeField]
    CSUITrainingMenu.TrainingType m_trainingType;

    [SerializeField]
    UISprite m_icon;

    [SerializeField]
    UILabel m_attributename;

    [SerializeField]
    UILabel m_title;

    [SerializeField]
    UILabel m_gold;

    [SerializeField]
    UIButton m_TrainSkillButton;
    // ==================== private property ====================
    CSDatabase.PropertyCode m_propertyCode;
    // 名稱
    string m_name;
    // 等級
    int m_lv;
    // 價格
    int m_price;
    // 能力強化角色最高等級
    const int kMaxAttrLevel = 20;
    // 技能強化角色最高等級
    const int kMaxSkillLevel = 99;
    /// <summary>
    /// Static, so it is shared by every row. Each Refresh adds one, and the Awake of any row sets
    /// it back to zero.
    /// </summary>
    public static int m_TrainBasePointCount;
    // ==================== private method ====================

    void Awake()
    {
        // Because the field is static, instantiating any new row clears the count built up by the
        // rows before it.
        m_TrainBasePointCount = 0;
    }
    //---------------------------------------------------------------------
    string GetAttrIconName()
    {
        // The three defense codes share one icon. A code that is not listed gets an empty sprite
        // name.
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return "UI_Value_Icon_01";
            case CSDatabase.PropertyCode.Hook:
                return "UI_Value_Icon_02";
            case CSDatabase.PropertyCode.Upper:
                return "UI_Value_Icon_03";
            case CSDatabase.PropertyCode.Spirit:
                return "UI_Value_Icon_04";
            case CSDatabase.PropertyCode.Vigor:
                return "UI_Value_Icon_05";
            case CSDatabase.PropertyCode.Defense_Jab:
            case CSDatabase.PropertyCode.Defense_Hook:
            case CSDatabase.PropertyCode.Defense_Upper:
                return "UI_Value_Icon_06";
        }

        return string.Empty;
    }
    //---------------------------------------------------------------------
    string GetAttrName()
    {
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return Localization.Get("Strengthen_Jab");
            case CSDatabase.PropertyCode.Hook:
                return Localization.Get("Strengthen_Hook");
            case CSDatabase.PropertyCode.Upper:
                return Localization.Get("Strengthen_UpperCut");
            case CSDatabase.PropertyCode.Spirit:
                return Localization.Get("Strengthen_Spirit");
            case CSDatabase.PropertyCode.Vigor:
                return Localization.Get("Strengthen_Vigor");
            case CSDatabase.PropertyCode.Defense_Jab:
            case CSDatabase.PropertyCode.Defense_Hook:
            case CSDatabase.PropertyCode.Defense_Upper:
                return Localization.Get("Strengthen_Defence");
        }

        return string.Empty;
    }
    //---------------------------------------------------------------------
    string GetAttrAbilityName()
    {
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return Localization.Get("Jab LV");
            case CSDatabase.PropertyCode.Hook:
                return Localization.Get("Hook LV");
            case CSDatabase.PropertyCode.Upper:
                return Localization.Get("UpperCut LV");
            case CSDatabase.PropertyCode.Spirit:
                return Localization.Get("Spirit LV");
            case CSDatabase.PropertyCode.Vigor:
                return Localization.Get("Vigor Lv");
            case CSDatabase.PropertyCode.Defense_Jab:
            case CSDatabase.PropertyCode.Defense_Hook:
            case CSDatabase.PropertyCode.Defense_Upper:
                return Localization.Get("Defence LV");
        }

        return string.Empty;
    }
    //---------------------------------------------------------------------
    int GetAttrLV()
    {
        // Reads the number of points already trained into the stat from the role's PT block and
        // truncates it to int. An unlisted code gives 0.
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Jab;
            case CSDatabase.PropertyCode.Hook:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Hook;
            case CSDatabase.PropertyCode.Upper:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Upper;
            case CSDatabase.PropertyCode.Spirit:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Spirit;
            case CSDatabase.PropertyCode.Vigor:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Vigor;
            case CSDatabase.PropertyCode.Defense_Jab:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Defense_Jab;
            case CSDatabase.PropertyCode.Defense_Hook:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Defense_Hook;
            case CSDatabase.PropertyCode.Defense_Upper:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Defense_Upper;
        }

        return 0;
    }
    //---------------------------------------------------------------------
    int GetNextAttrLV()
    {
        return GetAttrLV() + 1;
    }
    //---------------------------------------------------------------------
    int GetAttrLvValue()
    {
        // The role definition is looked up by the Last_Use id on m_PKHallRoad, so the result
        // depends on which role was used last.
        CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKHallRoad.Last_Use);

        switch (m_propertyCode)
        {
            // For the attack-type stats the value is (base + trained points) × growth, truncated.
            // For example, base 10, 3 points and growth 1.5 give 19.5, which becomes 19.
            case CSDatabase.PropertyCode.Jab:
                return (int)((roleInfo.m_baseJab + CSDataCenter.m_PKRoleInfo.PT.Jab) * roleInfo.m_grownJab);
            case CSDatabase.PropertyCode.Hook:
                return (int)((roleInfo.m_baseHook + CSDataCenter.m_PKRoleInfo.PT.Hook) * roleInfo.m_grownHook);
            case CSDatabase.PropertyCode.Upper:
                return (int)((roleInfo.m_baseUppercut + CSDataCenter.m_PKRoleInfo.PT.Upper) * roleInfo.m_grownUppercut);
            case CSDatabase.PropertyCode.Spirit:
                return (int)((roleInfo.m_baseVigor + CSDataCenter.m_PKRoleInfo.PT.Spirit) * roleInfo.m_grownVigor);
            case CSDatabase.PropertyCode.Vigor:
                return (int)((roleInfo.m_baseSpirit + CSDataCenter.m_PKRoleInfo.PT.Vigor) * roleInfo.m_grownSpirit);
            case CSDatabase.PropertyCode.Defense_Jab:
                // Defense values only add base and points, with no growth factor.
                return (int)(roleInfo.m_baseDefenseJab + CSDataCenter.m_PKRoleInfo.PT.Defense_Jab);
            case CSDatabase.PropertyCode.Defense_Hook:
                return (int)(roleInfo.m_baseDefenseHook + CSDataCenter.m_PKRoleInfo.PT.Defense_Hook);
            case CSDatabase.PropertyCode.Defense_Upper:
                return (int)(roleInfo.m_baseDefenseUpper + CSDataCenter.m_PKRoleInfo.PT.Defense_Upper);
        }

        return 0;
    }
    //---------------------------------------------------------------------
    int GetNextAttrLvValue()
    {
        // Same lookup and formulas as GetAttrLvValue, but with one extra point added before any
        // growth factor is applied. This gives the value the stat would have after one more
        // upgrade.
        CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKHallRoad.Last_Use);

        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return (int)((roleInfo.m_baseJab + CSDataCenter.m_PKRoleInfo.PT.Jab + 1) * roleInfo.m_grownJab);
            case CSDatabase.PropertyCode.Hook:
                return (int)((roleInfo.m_baseHook + CSDataCenter.m_PKRoleInfo.PT.Hook + 1) * roleInfo.m_grownHook);
            case CSDatabase.PropertyCode.Upper:
                return (int)((roleInfo.m_baseUppercut + CSDataCenter.m_PKRoleInfo.PT.Upper + 1) * roleInfo.m_grownUppercut);
            case CSDatabase.PropertyCode.Spirit:
                return (int)((roleInfo.m_baseVigor + CSDataCenter.m_PKRoleInfo.PT.Spirit + 1) * roleInfo.m_grownVigor);
            case CSDatabase.PropertyCode.Vigor:
                return (int)((roleInfo.m_baseSpirit + CSDataCenter.m_PKRoleInfo.PT.Vigor + 1) * roleInfo.m_grownSpirit);
            case CSDatabase.PropertyCode.Defense_Jab:
                return (int)(roleInfo.m_baseDefenseJab + CSDataCenter.m_PKRoleInfo.PT.Defense_Jab + 1);
            case CSDatabase.PropertyCode.Defense_Hook:
                return (int)(roleInfo.m_baseDefenseHook + CSDataCenter.m_PKRoleInfo.PT.Defense_Hook + 1);
            case CSDatabase.PropertyCode.Defense_Upper:
                return (int)(roleInfo.m_baseDefenseUpper + CSDataCenter.m_PKRoleInfo.PT.Defense_Upper + 1);
        }

        return 0;
    }
    //---------------------------------------------------------------------
    void Refresh()
    {
        // Runs only after a successful upgrade. It spends one skill point and the current price
        // from the shared role and hall data before the row's own level changes.
        --CSDataCenter.m_PKHallRoad.PT_Amount;
        CSDataCenter.m_PKHallRoad.Coin_General -= m_price;

        // Jump number
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_price);
        // Lets the contents panel redraw its point total, now that PT_Amount has dropped.
        CSUITrainingContents.instance.RefreshSkillPoint();

        // The row's level and the matching PT stat both go up by one. This keeps m_lv equal to
        // what GetAttrLV would now return.
        ++m_lv;
        ++m_TrainBasePointCount;
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                ++CSDataCenter.m_PKRoleInfo.PT.Jab;
                break;
            case CSDatabase.PropertyCode.Hook:
                ++CSDataCenter.m_PKRoleInfo.PT.Hook;
                break;
            case CSDatabase.PropertyCode.Upper:
                ++CSDataCenter.m_PKRoleInfo.PT.Upper;
                break;
            case CSDatabase.PropertyCode.Spirit:
                ++CSDataCenter.m_PKRoleInfo.PT.Spirit;
                break;
            case CSDatabase.PropertyCode.Vigor:
                ++CSDataCenter.m_PKRoleInfo.PT.Vigor;
                break;
            case CSDatabase.PropertyCode.Defense_Jab:
                ++CSDataCenter.m_PKRoleInfo.PT.Defense_Jab;
                break;
            case CSDatabase.PropertyCode.Defense_Hook:
                ++CSDataCenter.m_PKRoleInfo.PT.Defense_Hook;
                break;
            case CSDatabase.PropertyCode.Defense_Upper:
                ++CSDataCenter.m_PKRoleInfo.PT.Defense_Upper;
                break;
        }

		// The price is reset first, so a missing cost table leaves the row showing 0.
		m_price = 0;

		CSDatabase.CSCost cost = CSDatabase.instance.GetCost( CSDatabase.CostType.TrainBasePointCost );
		if( cost != null ) {
			// The new level indexes the cost list, and the last entry is used past the end. With 5
			// entries, level 2 uses entry 2, while level 7 uses entry 4.
			if( m_lv < cost.m_Value.Count ) {
				m_price = cost.m_Value[m_lv].m_Cost;
			} else {
				m_price = cost.m_Value[cost.m_Value.Count -1 ].m_Cost;
			}
		}

        // A skill row ignores the table price and is repriced for the next level by GetCostByLv.
        if (m_trainingType == CSUITrainingMenu.TrainingType.Skill)
            m_price = CSDatabase.instance.GetCostByLv(m_lv + 1);

        m_gold.text = m_price.ToString();
        m_title.text = Localization.Get("LvText") + ":" + m_lv.ToString();

        // The row jumps to 1.5× size and bounces back to normal over half a second, to show that
        // the upgrade landed.
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        HOTween.To(transform, 0.5f, new TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutBounce)
            .AutoKill(true));
    }
    // ==================== public method ====================
    //---------------------------------------------------------------------
    public void Init(CSDatabase.PropertyCode pc)
    {
        // The code has to be stored first, because GetAttrName and GetAttrLV both switch on
        // m_propertyCode.
        m_propertyCode = pc;
        m_name = GetAttrName();
        m_lv = GetAttrLV();

		m_price = 0;

		// Pricing matches Refresh: the current level indexes the TrainBasePointCost list and is
		// clamped to its last entry.
		CSDatabase.CSCost cost = CSDatabase.instance.GetCost( CSDatabase.CostType.TrainBasePointCost );
		if( cost != null ) {
			if( m_lv < cost.m_Value.Count ) {
				m_price = cost.m_Value[m_lv].m_Cost;
			} else {
				m_price = cost.m_Value[cost.m_Value.Count -1 ].m_Cost;
			}
		}
        m_icon.spriteName = GetAttrIconName();
        m_attributename.text = GetAttrName();
        m_title.text = Localization.Get("LvText") + ":" + m_lv.ToString();
        m_gold.text = m_price.ToString();
    }
    //---------------------------------------------------------------------
    public void Init(CSDatabase.SkillInfo skillInfo)
    {
        // Only name, level, price and icon come from the skill. m_propertyCode is left as it was.
        m_name = skillInfo.m_name;
        m_lv = skillInfo.skilllv;
        // The price shown is the cost of the next level, so a skill at level 0 shows the cost of
        // level 1.
        m_price = CSDatabase.instance.GetCostByLv(skillInfo.skilllv + 1);

        // A level-0 skill gets a black tint on its icon, and any learned level shows it in white.
        if (skillInfo.skilllv == 0)
            m_icon.color = Color.black;
        else
            m_icon.color = Color.white;
        m_icon.spriteName = skillInfo.m_icon;
        m_title.text = Localization.Get("LvText") + ":" + m_lv.ToString();
        m_gold.text = m_price.ToString();
    }
    //---------------------------------------------------------------------
    public void OnIconClick()
    {
        // The square-bracket codes are NGUI color tags: the name is drawn in the first color, and
        // [-] ends that color before the level text.
        string name = string.Format("[FFDC00]{0}[-] " + Localization.Get("LvText") + "{1}", m_name, m_lv);
        CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKHallRoad.Last_Use);

        // Only the five attack-type codes set a growth value. The defense codes keep 0, so their
        // hint product is 0.
        float grownValue = 0.0f;
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                grownValue = roleInfo.m_grownJab;
                break;
            case CSDatabase.PropertyCode.Hook:
                grownValue = roleInfo.m_grownHook;
                break;
            case CSDatabase.PropertyCode.Upper:
                grownValue = roleInfo.m_grownUppercut;
                break;
            case CSDatabase.PropertyCode.Spirit:
                grownValue = roleInfo.m_grownSpirit;
                break;
            case CSDatabase.PropertyCode.Vigor:
                grownValue = roleInfo.m_grownVigor;
                break;
        }

        // Builds the line "growth × level = result", where the result is growth times m_lv. For
        // example, growth 1.5 at level 4 shows 6.
        string value = string.Format("[005AB4]{0} {1} X {2} {3} = [-][FF6800]{4}",
                                     Localization.Get("Parameter"), grownValue, Localization.Get("Fight_Level"), m_lv, grownValue * m_lv);
        // The item's local y is added to its parent's local y, which places the hint at the row's
        // height inside the contents panel.
        CSUITrainingContents.instance.ShowHints(name, value, transform.localPosition.y + transform.parent.localPosition.y, m_propertyCode);
    }
    public void OnUpgradeClick()
    {
        // The checks run in a fixed order: the row's level must stay below the role's level, at
        // least one skill point must remain, and the price must not exceed the general coins. Each
        // failure shows one message and returns. For example, level 10 on a level-10 role is
        // refused before points or coins are looked at.
        if (m_lv >= CSDataCenter.m_PKRoleInfo.LV)
        {
            // 訓練員等級不能大於角色等級!
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LevelCanNotGreaterThanRole"), 3);
            // A refused upgrade ends the TrainBaseAttribute tutorial if that tutorial is the one
            // running.
            DoTutorial( false );
            return;
        }
        else if (CSDataCenter.m_PKHallRoad.PT_Amount < 1)
        {
            // '技能點數不足
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotEnoughSkillPoint"), 3);
            DoTutorial( false );
            return;
        }
        else if (m_price > CSDataCenter.m_PKHallRoad.Coin_General)
        {
            // 金錢不足
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
            DoTutorial( false );
            return;
        }

        // A skill at level 0 asks for confirmation first. On confirm, Refresh runs directly and no
        // request is sent from here.
        if (m_trainingType == CSUITrainingMenu.TrainingType.Skill && m_lv == 0)
        {
            // LV1 需要 X 遊戲幣，\n您是否確定購買？
            string content = string.Format("[FF8F3F]{0}LV1\n[6F6F3F]{1}",
                                            m_name, Localization.Get("Are You Sure to Buy ?"));
            CSMessageChoose.s_instance.OnMessageDisplay(content, ()=>
            {
                Refresh();
            }, null);
        }
        else
        {
            // Refresh is handed over as the callback, so nothing is spent locally until
            // CSUITrainingContents calls it back.
            CSUITrainingContents.instance.SendLearnBasePointToServer(m_propertyCode, Refresh);
            // The tutorial moves forward at once, without waiting for the server reply.
            DoTutorial( true );
        }
    }
    private void DoTutorial( bool IsCanDo )
    {
        // On success, the tutorial manager is told to end TrainBaseAttribute through
        // TutorialEndOther, given a click with float.MaxValue, and asked to continue.
        if( IsCanDo == true ) {
            CSTutorialManager.Instance.TutorialEndOther( TutorialType.TrainBaseAttribute );

            CSTutorialManager.Instance.Click( float.MaxValue );
            CSTutorialManager.Instance.DoTutorial(null);
        } else {
            // On failure, the tutorial is ended only when the running tutorial is
            // TrainBaseAttribute, so other tutorials are left alone.
            if( CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.TrainBaseAttribute ) {
                CSTutorialManager.Instance.TutorialEnd();
            }
        }
    }
}
