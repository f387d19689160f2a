/*
 * Runs a skill training panel: shows the level-up options for one skill, asks the server to raise
 * one attribute a level, and lets the player buy more training points. Show loads or reuses the
 * single panel, BringPanel fills it and animates it in, and DropPanel animates it out and destroys
 * it. LearnSkill and YesBuyBaseTrainingPoint check local data, show a wait indicator and send a
 * request. The two handlers hooked up in OnEnable hide that indicator and apply the result to the
 * shared CSDataCenter and CSDatabase data before redrawing.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CSUITrainingSuperSkillLearnPanel : MonoBehaviour
{
    /// <summary>
    /// A pending level-up for one attribute, kept in the same order as the visible item slots.
    /// </summary>
    public class WaitLearnSkill
    {
        public ROLE_TYPE m_RoleType = ROLE_TYPE.PLAYER;
        public CSDatabase.SkillAttributeType m_AttributeType;
        /// <summary>
        /// How many levels are being requested for this attribute; every response sets it back to
        /// zero.
        /// </summary>
        public int m_LearnLevel;
    }

    [SerializeField] UIPanel m_panel;

    [SerializeField] Transform m_contents;
    [SerializeField] UISprite m_icon;
    [SerializeField] UILabel m_title;
    [SerializeField] UILabel m_liimit;

    [SerializeField]
    UILabel m_TrainingPoint;

    [SerializeField] GameObject m_BuyTrainingPointButton;


    [SerializeField] CSUITrainingSuperSkillLearnItem[] m_UITrainingSuperSkillLearnItems;

    /// <summary>
    /// Set in Awake and, after loading, in Show; cleared in OnDestroy only when it still points at
    /// this panel.
    /// </summary>
    public static CSUITrainingSuperSkillLearnPanel instance
    {
        get;
        private set;
    }

    public static bool isShow
    {
        get
        {
            return instance != null;
        }
    }

    CSDatabase.SkillInfo m_skillInfo;

    System.Collections.Generic.List<WaitLearnSkill> m_WaitLearnSkills = new System.Collections.Generic.List<WaitLearnSkill>();

    /// <summary>
    /// Goes up by one for each level-up the server accepts, and is reported once when the panel is
    /// destroyed.
    /// </summary>
    int m_LearnSkillCount;     //訓練的技能(升級一次算一個)

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // The handlers are attached only while the panel is enabled, so a disabled or destroyed
        // panel does not react to responses.
        BuyTPS2C.onRespond += BuyBaseTrainPointResponse;
        LevelUpSkillS2C.onRespond += LevelUpSkillResult;
    }

    void OnDisable()
    {
        BuyTPS2C.onRespond -= BuyBaseTrainPointResponse;
        LevelUpSkillS2C.onRespond -= LevelUpSkillResult;
    }


    void Update()
    {
        // Runs every frame so the recovery countdown stays current.
        RefreshSkillPoint();
    }

    void OnDestroy()
    {
        // The learned count is not reported while the application is quitting.
        if (!CSGameApplication.isQuitting && m_LearnSkillCount > 0)
        {            
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.SkillPoint, m_LearnSkillCount);
            m_LearnSkillCount = 0;
        }

        m_WaitLearnSkills.Clear();
        m_WaitLearnSkills = null;        
        m_skillInfo = null;

        if(instance == this)
            instance = null;
    }

    /// <summary>
    /// When isfirstenter is true, the wait list is rebuilt. When it is false, the existing entries
    /// and their pending levels are kept, so after a response the list indices still match the item
    /// slots.
    /// </summary>
    void RefreshInfo(CSDatabase.SkillInfo skillInfo, bool isfirstenter = true)
    {
        m_skillInfo = skillInfo;

        m_icon.spriteName = m_skillInfo.m_icon;
        m_title.text = m_skillInfo.m_name;
        m_liimit.text = Localization.Get("Setting_HallRoadLv") + m_skillInfo.m_BuySkillLimitLv.ToString();

        int index = 0;
        if (isfirstenter)
            m_WaitLearnSkills.Clear();
        WaitLearnSkill waitskill = null;
        CSDatabase.SkillEffect attribute = null;
        // Slots are filled in order, and only for effects that still have a level-up attribute.
        // Filling stops when the slots run out. With three slots and five valid effects, only the
        // first three are shown.
        for (int i = 0; i < m_skillInfo.m_CanLevelUpSkillEffects.Count; ++i)
        {
            attribute = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_skillInfo.m_CanLevelUpSkillEffects[i]);
            if (attribute != null)
            {
                if (isfirstenter)
                {
                    waitskill = new WaitLearnSkill();
                    waitskill.m_RoleType = ROLE_TYPE.PLAYER;
                    waitskill.m_AttributeType = attribute.m_AttributeType;
                    m_WaitLearnSkills.Add(waitskill);
                }
                m_UITrainingSuperSkillLearnItems[index].gameObject.SetActive(true);
                m_UITrainingSuperSkillLearnItems[index].SetData(skillInfo, attribute, "[FFFFFF]");
                index++;
                if (index >= m_UITrainingSuperSkillLearnItems.Length)
                    break;
            }
        }

        // Slots past the last filled one are hidden so entries from an earlier skill do not stay
        // on screen.
        for (int i = index; i < m_UITrainingSuperSkillLearnItems.Length; ++i)
        {
            m_UITrainingSuperSkillLearnItems[i].gameObject.SetActive(false);
        }
    }

    void BringPanel(CSDatabase.SkillInfo skillInfo)
    {
        gameObject.SetActive(true);

        RefreshInfo(skillInfo);        

        m_panel.alpha = 0f;
        // Killing the running tweens first stops a half-finished DropPanel, whose slide completion
        // would otherwise destroy the panel that is being shown again.
        HOTween.Kill(m_panel);
        // The tutorial step continues only after the fade-in ends.
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true).OnComplete(() =>
        {
            CSTutorialManager.Instance.DoTutorial();
        }));

        // The content starts 1000 units to the right and slides to the origin while the panel
        // fades in.
        m_contents.localPosition = new Vector3(1000, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0), false).Ease(EaseType.EaseInOutBack).AutoKill(true));
    }

    public void DropPanel()
    {
        
        CSTutorialManager.Instance.Click();
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

        HOTween.Kill(m_contents);
        // The panel is destroyed only when the slide-out finishes, and that clears instance in
        // OnDestroy.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(1000, 0, 0), false).Ease(EaseType.EaseInOutBack).OnComplete(() =>
        {
            Destroy(gameObject);
            CSTutorialManager.Instance.DoTutorial();
        }).AutoKill(true));
    }

    /// <summary>
    /// Loads the prefab when no panel exists; otherwise the existing panel is reused and refilled.
    /// </summary>
    public static void Show(CSDatabase.SkillInfo info)
    {
        if (instance == null)
        {
            CSUIsManager.s_LoadChildUI("InterfaceSkillLearnPanel", (go) =>
            {
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUITrainingSuperSkillLearnPanel>();
                instance.BringPanel(info);
            });
        }
        else
            instance.BringPanel(info);
    }


    public void RefreshSkillPoint()
    {        
        // At or above the VIP maximum, no countdown is shown.
        if (CSDataCenter.m_PKHallRoad.PT_Amount >= CSDataCenter.s_instance.m_VIP.m_TrainingPointMax)
        {
            m_TrainingPoint.text = Localization.Get("Skill points") + "[39FFFF]" + CSDataCenter.m_PKHallRoad.PT_Amount + "[-]" + Localization.Get("AlreadyFull");
            return;
        }

        string RecoveryTime = string.Empty;
        // Time left until the next point is the last recovery time plus the recovery interval
        // minus now. For example, 1000 + 300 − 1200 leaves 100.
        RecoveryTime = CSCommonFunctionScript.TimeLongToString(CSDataCenter.m_PKHallRoad.PT_Time + CSDataCenter.s_RecoveryPointTime - CSDataCenter.s_instance.GetNowTime(), 2);
        m_TrainingPoint.text =Localization.Get("Skill points") + "[39FFFF]" + CSDataCenter.m_PKHallRoad.PT_Amount + "[-](" + RecoveryTime + ")";
    }

    //---------------------------------------START--------
    int m_LearnIndex;
    /// <summary>
    /// The index is stored because LevelUpSkillResult reads it again when the response arrives.
    /// </summary>
    public void LearnSkill(int index)
    {
        m_LearnIndex = index;
        if (m_LearnIndex < 0 || m_LearnIndex >= m_WaitLearnSkills.Count || m_LearnIndex >= m_UITrainingSuperSkillLearnItems.Length)
        {
            //如果index 有問題這裡的東西都不該正確
            return;
        }

        //要確認兩邊的技能一樣,滿級不能加.
        CSDatabase.SkillEffect attribute = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_WaitLearnSkills[m_LearnIndex].m_AttributeType);
        if (attribute == null)
            return;
        // Each failure from here on ends a running TrainSkill tutorial, so the tutorial cannot
        // wait on a click that did nothing. The checks run in order: maximum level, then points,
        // then coins.
        if (attribute.Lv >= attribute.LvMax)
        {
            //技能滿級
            CSMessageClick.s_instance.OnMessageDisplay(Localization.Get("LevelCanNotGreaterThanBoxhall"));
            //tutorialend
            TutorialEnd();
            return;
        }

        // The cost depends on the attribute's current level, before the increment.
        CSDatabase.LevelUpSkillCost price = CSDatabase.instance.GetSkillLevelCost(attribute.m_LevelUpModeCode, attribute.Lv);
        if (price == null)
            return;
        if (CSDataCenter.m_PKHallRoad.PT_Amount < price.m_TrainPointRequire)
        {
            //唉呀,你的技能點數不足
            CSMessageClick.s_instance.OnMessageDisplay(Localization.Get("NotEnoughSkillPoint"));
            //tutorialend
            TutorialEnd();
            return;
        }

        if (price.m_CoinRequire > CSDataCenter.m_PKHallRoad.Coin_General)
        {            
            CSMessageClick.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money")+"!");
            TutorialEnd();
            return;
        }

        // Only the level is marked as pending here; coins, points and the level itself change only
        // after the server replies.
        m_WaitLearnSkills[m_LearnIndex].m_LearnLevel++;

        bool hashmessage = false;
        System.Collections.ArrayList attri = new System.Collections.ArrayList();
        // Levels are copied in order until the first positive one is found. The entry at
        // m_LearnIndex was just incremented, so the loop always stops there at the latest, and
        // hashmessage ends up true.
        for (int i = 0; i < m_WaitLearnSkills.Count; i++)
        {
            attri.Add(m_WaitLearnSkills[i].m_LearnLevel);
            if(m_WaitLearnSkills[i].m_LearnLevel>0)
            {
                hashmessage = true;
                break;
            }
        }

        if (hashmessage)
        {
            CSMessageWaitServer.s_instance.SetVisible(true);

            Hashtable parameter = null;
            // When there is no connection, a local result table is built and passed with the
            // request.
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                parameter = new Hashtable();
                parameter.Add("res", "0");
            }
            LevelUpSkillC2S.Send(m_skillInfo.m_id, attri, parameter);
        }
    }

    void TutorialEnd()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.TrainSkill)
        {
            CSTutorialManager.Instance.TutorialEnd(true);
        }
    }


    public void LevelUpSkillResult(int Error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        // On an error the localized message for that code is shown, and all pending levels are
        // dropped so the next click starts from zero.
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LevelUpSkill_" + Error.ToString()), 3f);
            for (int i = 0; i < m_WaitLearnSkills.Count; i++)
            {
                m_WaitLearnSkills[i].m_LearnLevel = 0;
            }
            return;
        }
        // The cost is looked up again from the level as it was before Lv++ below. Moving the
        // increment above this line would charge the next level's price.
        CSDatabase.SkillEffect attribute = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_WaitLearnSkills[m_LearnIndex].m_AttributeType);

        CSDatabase.LevelUpSkillCost price = CSDatabase.instance.GetSkillLevelCost(attribute.m_LevelUpModeCode, attribute.Lv);
        CSDataCenter.m_PKHallRoad.Coin_General -= price.m_CoinRequire;
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-price.m_CoinRequire);

        CSDataCenter.m_PKHallRoad.PT_Amount -= price.m_TrainPointRequire;

        attribute.Lv++;

        for (int i = 0; i < m_WaitLearnSkills.Count; i++)
        {
            m_WaitLearnSkills[i].m_LearnLevel = 0;
        }

        // Counts one learned level per accepted response.
        m_LearnSkillCount++;

        // false keeps the wait list entries, so item indices stay aligned.
        RefreshInfo(m_skillInfo, false);
        RefreshSkillPoint();
        if (CSUIRoleAttribute.instance != null)
        {
            CSUIRoleAttribute.instance.RefreshSkillInfo();
            // Refreshes the role attribute panel only when one is open.
            CSUIRoleAttribute.ms_HaveDoSkillAction = true;
        }
    }
    //---------------------------------------------END

    //---------------------------------BUY_TRAINING_POINT_START
    public void OnBuyTrainingPointButtonClick()
    {
        CSDatabase.CSCostData data = CSDatabase.instance.GetCostData(CSDatabase.CostType.TrainingPoint, true);
        // If the cost data or the cost record is missing, the click does nothing.
        if (data == null) return;
        CSDatabase.CSCost cost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);
        if (cost != null)
        {
            // cost.m_Times counts purchases so far; the VIP value is the allowed maximum.
            if (cost.m_Times >= CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3f);
                return;
            }
            else
            {
                string message = Localization.Get("BuyBaseTrainPointAsk");
                message = message.Replace("##", CSMessage.s_Color + data.m_Cost + "[-]");

                string message2 = "(" + Localization.Get("Mes_BuyTimes") + ")";
                // Shows the remaining purchases over the limit. With a limit of 5 and 2 purchases
                // made, it reads 3/5.
                message2 = message2.Replace("##", CSMessage.s_Color + (CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes - cost.m_Times) + "/" + CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes + "[-]");
                message += "\n" + message2;
                CSMessageChoose.s_instance.OnMessageDisplay(message, YesBuyBaseTrainingPoint, null, true);
            }
        }
    }

    void YesBuyBaseTrainingPoint()
    {
        CSDatabase.CSCostData data = CSDatabase.instance.GetCostData(CSDatabase.CostType.TrainingPoint, true);
        if (data == null) return;
        // The purchase is paid from Coin_Virtual, not the general coins used for skill levels.
        if (CSDataCenter.m_PKHallRoad.Coin_Virtual < data.m_Cost)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotEnoughVirtualMoney"), 3f);
            return;
        }


        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable parameter = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            int nextcost = 0;
            CSDatabase.CSCost cost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);
            // Takes the next tier's price if one exists, otherwise the current price. With 3 tiers
            // and m_Times 1, tier 2 is used; with m_Times 2, 3 is not below 3, so data.m_Cost is
            // used.
            nextcost = (cost.m_Times + 1 >= cost.m_Value.Count ? data.m_Cost : cost.m_Value[cost.m_Times + 1].m_Cost);

            long interval = (long)(Time.realtimeSinceStartup - Time.realtimeSinceStartup);
            long nTime = CSDataCenter.s_instance.GetNowTime() + interval;
            // These keys match the ones BuyBaseTrainPointResponse reads when applying a purchase.
            parameter = new Hashtable();
            parameter.Add("res", 0);
            parameter.Add("coin", data.m_Cost);
            parameter.Add("next_coin", nextcost);
            parameter.Add("tp", data.m_Value);
            // The time is sent in milliseconds; the response handler divides by 1000 to store
            // seconds.
            parameter.Add("tp_time", nTime* 1000);
            parameter.Add("buy_tp_times", cost.m_Times + 1);
        }
        BuyTPC2S.Send(parameter);
    }

    void BuyBaseTrainPointResponse(int error, Hashtable parameter)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error != 0)
        {
            // This one code has its own localized text; every other code is shown as a raw number.
            if (error == 1015)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTP_1015"), 3f);
            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3f);
            }
        }
        else
        {
            // Each field is applied only if it is present, so a partial reply updates just what it
            // contains.
            if (parameter.Contains("coin"))
            {
                int consume = int.Parse(parameter["coin"].ToString());
                CSDataCenter.m_PKHallRoad.Coin_Virtual -= consume;
                CSUIJumpOutNumberPanel.ShowVirtualCoin(-consume);
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnPurchase("BuyTP", consume, 1);
                }
            }
            if (parameter.Contains("tp"))
            {
                //訓練由cs_pkhallroad 管理所以這邊可以直接跟server 同步
                CSDataCenter.m_PKHallRoad.PT_Amount += int.Parse(parameter["tp"].ToString());
            }
            if (parameter.Contains("tp_time"))
            {
                CSDataCenter.m_PKHallRoad.PT_Time = long.Parse(parameter["tp_time"].ToString()) / 1000;
            }

            if (parameter.Contains("next_coin") && parameter.Contains("buy_tp_times"))
            {
                CSDatabase.CSCost cost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);
                if (cost != null)
                {
                    cost.m_Times = int.Parse(parameter["buy_tp_times"].ToString());
                    int index = cost.m_Times;
                    // The purchase count can pass the last tier, so the index is clamped. With 3
                    // tiers and m_Times 5, tier 2 gets the new price.
                    if (cost.m_Times >= cost.m_Value.Count) index = cost.m_Value.Count - 1;
                    cost.m_Value[index].m_Cost = int.Parse(parameter["next_coin"].ToString());
                }
            }

            // Redraws the items without rebuilding the wait list, keeping the pending entries in
            // place.
            RefreshInfo(m_skillInfo, false);
        }
    }
    //---------------------------------BUY_TRAINING_POINT_END
}
