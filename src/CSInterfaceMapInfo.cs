/*
 * Drives the map's chapter information panel. It is opened with a chapter and a kind (normal,
 * story or challenge), then fills in the title, cost, experience, description, reward icons
 * without repeats, and play counters. From the panel the player can start the battle, sweep the
 * chapter with pass tickets, or buy a reset of the daily play count. Starting a battle publishes
 * the chapter and its NPC to CSGameManager, may play a story, and then loads the fighting UI with
 * a return screen chosen by kind. Sweep and reset send requests whose responses arrive through
 * callbacks subscribed only while the object is enabled; each successful response updates shared
 * player data and the chapter record, then redraws through ShowUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;

public class CSInterfaceMapInfo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code can reach the panel only while it
    /// exists.
    /// </summary>
    public static CSInterfaceMapInfo s_instance;
    #region UI
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UILabel m_ChapterName;
    [SerializeField]
    private UISprite m_ChapterNormalIcon;
    [SerializeField]
    private UISprite m_ChapterSpecialIcon;
    [SerializeField]
    private UILabel m_ChapterDescription;
    [SerializeField]
    private UILabel m_ChapterCostAP;
    [SerializeField]
    private UILabel m_ChapterReceiveExp;
    [SerializeField]
    private UILabel m_ChapterPlayTimes;
    [SerializeField]
    private UILabel m_StepAngry;
    [SerializeField]
    private UILabel m_Ticket;
    [SerializeField]
    private UILabel m_StraightCount;
    [SerializeField]
    private GameObject m_StraightObject;
    [SerializeField]
    private GameObject m_EvaluateObject;
    [SerializeField]
    private UISprite[] m_LevelEvaluate;
    [SerializeField]
    private GameObject m_EvaluateDescription;
    [SerializeField]
    private UILabel m_EvaluateDescriptionText;
    [SerializeField]
    private GameObject m_ResetButton;
    [SerializeField]
    private CSMapReward m_MapReward;
    [SerializeField]
    private UIScrollView m_ItemScrollView;
    /// <summary>
    /// Item objects are pooled in these lists and reused across openings; extra ones are hidden
    /// rather than destroyed.
    /// </summary>
    List<GameObject> m_ItemList_Blueprint = new List<GameObject>();
    List<GameObject> m_ItemList_Other = new List<GameObject>();
    [SerializeField]
    private GameObject m_ItemPrefab;

    [SerializeField]
    private GameObject m_CG_Button;
    [SerializeField]
    private GameObject m_TutorialEffect;
    [SerializeField]
    private GameObject m_ButtonBegin;
    [SerializeField]
    private GameObject m_ButtonBlueprint;
    [SerializeField]
    private CSMapBlueprint m_MapBlueprint;
    #endregion
    /// <summary>
    /// Set by OnOpenInformation, and nearly every other method reads it, so the panel must be
    /// opened first. Sweep and reset results write the day play count and reset count back into
    /// this same object.
    /// </summary>
    private CSDatabase.ChapterInfo m_ChapterData;

    public enum InfoType
    {
        Normal,//一般關卡
        Special,//劇情關卡
        OutSide,//闖關關卡
    }
    private InfoType m_InfoType;
    /// <summary>
    /// BBCode colour prefix taken from the description label's inspector colour; the label itself
    /// is then made white, so the text colour comes only from this prefix.
    /// </summary>
    private string m_Color;
    /// <summary>
    /// Number of plays offered by the multi-sweep button; once computed it lies between 1 and 10.
    /// </summary>
    private int m_CanStraightCount;
    /// <summary>
    /// Play count of the sweep request in flight, kept so StraigChapterFinish can apply the same
    /// count when the response arrives.
    /// </summary>
    private int m_DoStraightCount;
    private CSDatabase.ItemInfo m_ItemInfo;
    private void Awake()
    {
        s_instance = this;
        // The inspector colour is read before it is overwritten with white on the next line.
        m_Color = CSColor.GetBBCode(m_ChapterDescription.color);
        m_ChapterDescription.color = Color.white;
        m_MapReward.gameObject.SetActive(true);
    }

    void Start()
    {
        m_MapReward.OnMessageHideFinish();
        IconRelease();
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    void OnEnable()
    {
        // Response handlers are subscribed only while enabled, so a response arriving while the
        // panel is disabled is not handled here.
        RestartChapterS2C.onRespond += RestartChapterFinish;
        StraightAheadChapterS2C.onRespond += StraigChapterFinish;
    }

    void OnDisable()
    {
        RestartChapterS2C.onRespond -= RestartChapterFinish;
        StraightAheadChapterS2C.onRespond -= StraigChapterFinish;
    }

    /// <summary>
    /// Redraws only for normal chapters or chapters in mode 1; story and challenge chapters in
    /// other modes are left as they are.
    /// </summary>
    public void Reset()
    {
        if (m_InfoType == InfoType.Normal || m_ChapterData.m_Mode == 1)
        {
            ShowUI();
        }
    }

    #region Open and Close
    public void OnOpenInformation(InfoType Type, CSDatabase.ChapterInfo ChapterInfo)
    {
        m_InfoType = Type;
        m_ChapterData = ChapterInfo;
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.FIGHT);

        // Runs before the dream branch, so the battle data is published on both paths.
        LoadBody();

        // Dream chapters skip the panel entirely and go straight to battle setup.
        if (m_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)// 心之碎片副本
        {
            InitBattleUI();
            return;
        }
        else
        {
            gameObject.SetActive(true);
            CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
        }

        // Both icons are hidden so that ShowTitle can turn on only the one matching the kind.
        m_ChapterNormalIcon.gameObject.SetActive(false);
        m_ChapterSpecialIcon.gameObject.SetActive(false);

        ShowTitle();

        m_ChapterCostAP.text = m_ChapterData.m_AP_Need.ToString();
        m_ChapterReceiveExp.text = m_ChapterData.m_Exp_Hallroad.ToString();
        m_ChapterDescription.text = m_Color + m_ChapterData.m_Description;

        ShowReward();
        UpdateBtnCG();

        ShowUI();
    }

    void HideStraightButton()
    {
        m_StraightObject.SetActive(false);
    }

    /// <summary>
    /// The multi-sweep count is the smallest of: remaining daily plays (unlimited in mode 0),
    /// tickets owned, and how many plays the current AP pays for. It is then raised to at least 1
    /// and capped at 10. Example: 5 plays left, 3 tickets, 100 AP at cost 12 gives min(5, 3, 8) =
    /// 3.
    /// </summary>
    void ShowStraightButton()
    {
        if (m_ChapterData.m_Mode == 0)
        {
            m_CanStraightCount = int.MaxValue;
        }
        else
        {
            m_CanStraightCount = m_ChapterData.m_Times - m_ChapterData.m_DayAccTimes;
            // In limited mode, no plays left hides the button before tickets or AP are checked.
            if (m_CanStraightCount == 0)
            {
                HideStraightButton();
                return;
            }
        }

        CSDatabase.ItemInfo Ticket = CSDatabase.instance.GetPassTicket();
        if (Ticket == null)
        {
            m_CanStraightCount = 0;
        }
        else if (m_CanStraightCount > Ticket.Amount)
        {
            m_CanStraightCount = Ticket.Amount;
        }

        // Integer division gives the whole number of plays the current AP pays for, e.g. 100 / 12
        // = 8.
        int ap = CSDataCenter.m_PKHallRoad.AP / m_ChapterData.m_AP_Need;
        if (m_CanStraightCount > ap)
        {
            m_CanStraightCount = ap;
        }

        // A zero from tickets or AP still shows a one-play button; DoStraightClick then rejects
        // the request with its own checks.
        if (m_CanStraightCount == 0)
        {
            m_CanStraightCount = 1;
        }

        if (m_CanStraightCount > 10)
        {
            m_CanStraightCount = 10;
        }

        string Text = Localization.Get("AUTO Pass Times");
        // The localized template holds "##" where the count goes.
        Text = Text.Replace("##", m_CanStraightCount.ToString());
        m_StraightCount.text = Text;

        m_StraightObject.SetActive(true);
    }

    /// <summary>
    /// Redraws the parts that change after a play, sweep or reset. It is also passed to the AP
    /// prompt as its callback. Normal chapters show the sweep button only when UpdateStar reports
    /// at least two earned evaluations.
    /// </summary>
    public void ShowUI()
    {
        UpdateTicket();

        if (m_InfoType == InfoType.Normal)
        {
            UpdateResetButton();
            UpdateTimes();
            m_StepAngry.text = CSGlobalScript.s_GetChapterStepAngry(m_ChapterData.m_ID) + "%";

            if (UpdateStar())
            {
                ShowStraightButton();
            }
            else
            {
                HideStraightButton();
            }
        }
        else if (m_InfoType == InfoType.Special)
        {
            m_ResetButton.SetActive(false);
            m_EvaluateObject.SetActive(false);
            HideStraightButton();
            m_StepAngry.text = "0 %";
            // Story and challenge counts are read per chapter number from CSDataCenter and shown
            // against one shared maximum per kind.
            m_ChapterPlayTimes.text = (CSDataCenter.s_instance.m_SpecialTimes[m_ChapterData.m_Chapter]).ToString() + "/" + CSDataCenter.s_SpecialMaxTime;
        }
        else if (m_InfoType == InfoType.OutSide)
        {
            m_ResetButton.SetActive(false);
            m_EvaluateObject.SetActive(false);
            HideStraightButton();
            m_StepAngry.text = "0 %";
            m_ChapterPlayTimes.text = (CSDataCenter.s_instance.m_OutSideTimes[m_ChapterData.m_Chapter]).ToString() + "/" + CSDataCenter.s_OutSideMaxTime;
        }
    }

    /// <summary>
    /// Places one pooled item for each reward, then hides leftover pooled objects from an earlier
    /// opening. The blueprint counter stays 0 here, so every blueprint item is hidden and the
    /// blueprint button is turned off.
    /// </summary>
    void ShowReward()
    {
        ArrayList List = GetReward();

        int Count_0 = 0;
        int Count_1 = 0;

        foreach (CSDatabase.RewardInfo Info in List)
        {
            CreatItem(Count_1, m_ItemScrollView.gameObject, m_ItemList_Other, Info);
            Count_1++;
        }

        for (int i = Count_0; i < m_ItemList_Blueprint.Count; i++)
        {
            m_ItemList_Blueprint[i].SetActive(false);
        }

        for (int i = Count_1; i < m_ItemList_Other.Count; i++)
        {
            m_ItemList_Other[i].SetActive(false);
        }

        m_ButtonBlueprint.SetActive(Count_0 > 0);
    }

    /// <summary>
    /// Grows the pool by one when index reaches its end, so indices must be used in order from 0.
    /// Items are laid out horizontally 105 units apart, e.g. index 3 sits at x = 315.
    /// </summary>
    void CreatItem(int index, GameObject parent, List<GameObject> itemList, CSDatabase.RewardInfo _info)
    {
        if (index >= itemList.Count)
        {
            GameObject obj = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            itemList.Add(obj);
            // The scale is reset after parenting because assigning transform.parent keeps the
            // world transform and so changes the local scale.
            itemList[index].transform.parent = parent.transform;
            itemList[index].transform.localScale = Vector3.one;
        }
        itemList[index].SetActive(true);
        itemList[index].transform.localPosition = new Vector3(index * 105, 0, 0);
        CSItemObject itemObj = itemList[index].gameObject.GetComponent<CSItemObject>();
        if(itemObj != null)
		{
			itemObj.SetData(_info.m_ID, _info.m_Amount, null, CSMessageItem.s_instance.OverItem);
		}
        // The scroll view is reset after every item, so its final position fits the full content.
        m_ItemScrollView.ResetPosition();
    }

    void ShowTitle()
    {
        // Normal chapters use the normal icon with a chapter-section prefix; the other kinds use
        // the special icon, whose sprite name is built from the chapter number.
        if (m_InfoType == InfoType.Normal)
        {
            string Title = string.Empty;
            if (m_ChapterData.m_Type != CSDatabase.CSChapterType.Dream)// 心之碎片副本, 不显示 3-12
            {
                Title = m_ChapterData.m_Chapter + "-" + m_ChapterData.m_Section + " ";
            }
            Title += m_ChapterData.m_Name;
            m_ChapterName.text = Title;
            m_ChapterNormalIcon.gameObject.SetActive(true);
            // Only a null icon falls back to the default sprite; an empty string is used as given.
            if (m_ChapterData.m_Icon != null)
            {
                m_ChapterNormalIcon.spriteName = m_ChapterData.m_Icon;
            }
            else
            {
                m_ChapterNormalIcon.spriteName = "Checkpoint_icon";
            }
            m_ChapterNormalIcon.MakePixelPerfect();
        }
        else if (m_InfoType == InfoType.OutSide)
        {
            m_ChapterSpecialIcon.gameObject.SetActive(true);
            m_ChapterSpecialIcon.spriteName = "G_button_0" + m_ChapterData.m_Chapter;
            m_ChapterName.text = m_ChapterData.m_Name;
        }
        else if (m_InfoType == InfoType.Special)
        {
            m_ChapterSpecialIcon.gameObject.SetActive(true);
            m_ChapterSpecialIcon.spriteName = "H_button_0" + m_ChapterData.m_Chapter;
            m_ChapterName.text = m_ChapterData.m_Name;
        }
    }

    /// <summary>
    /// The story button appears only for non-dream chapters whose ID is below the player's general
    /// chapter progress and that have a story of kind 1, the kind ClickCG opens.
    /// </summary>
    void UpdateBtnCG()
    {
        m_CG_Button.gameObject.SetActive(false);

        if (m_ChapterData.m_Type != CSDatabase.CSChapterType.Dream)// 心之碎片副本, 不显示 
        {
            if (CSDataCenter.m_PKHallRoad.ChapterLevel_General > m_ChapterData.m_ID)
            {
                if (CSDatabase.instance.GetStoryByID(1, m_ChapterData.m_ID) != null)
                {
                    m_CG_Button.SetActive(true);
                }
            }
        }
    }

    bool UpdateStar()
    {
        // For position type 1, shows one evaluation sprite per entry of m_Evaluate, lit when the
        // value is 1 or 2. It returns true when at least two are lit, and m_LevelEvaluate must
        // hold at least as many sprites as there are entries. Other chapters hide the block and
        // return false, which keeps sweeping off.
        if (m_ChapterData.m_PosType == 1)
        {
            m_EvaluateObject.SetActive(true);
            int IconCount = 0;
            int Count = 0;
            foreach (int Evaluate in m_ChapterData.m_Evaluate)
            {
                UISprite Icon = m_LevelEvaluate[Count];
                if (Evaluate == 1 || Evaluate == 2)
                {
                    Icon.gameObject.SetActive(true);
                    IconCount++;
                }
                else
                {
                    Icon.gameObject.SetActive(false);
                }

                Count++;
            }

            if (IconCount >= 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            m_EvaluateObject.SetActive(false);
            return false;
        }
    }

    void UpdateResetButton()
    {
        // Mode 0 never offers a reset. Mode 1 offers one only when no daily plays remain and
        // today's reset count is below the number of reset cost steps, e.g. 5 of 5 played with 1
        // reset used out of 3 steps shows it.
        if (m_ChapterData.m_Mode == 0)
        {
            m_ResetButton.gameObject.SetActive(false);
        }
        else if (m_ChapterData.m_Mode == 1)
        {
            CSDatabase.CSCost Cost = CSDatabase.instance.GetCost(CSDatabase.CostType.ResetLevel);
            if (m_ChapterData.m_Times - m_ChapterData.m_DayAccTimes == 0 && m_ChapterData.m_DayResetTimes < Cost.m_Value.Count)
            {
                m_ResetButton.gameObject.SetActive(true);
            }
            else
            {
                m_ResetButton.gameObject.SetActive(false);
            }
        }
    }

    void UpdateTimes()
    {
        // Position type 0 always shows "1"; a daily limit of 0 means unlimited; otherwise the
        // counter shows remaining over limit, e.g. 5 allowed with 3 played shows "2/5".
        if (m_ChapterData.m_PosType == 0)//ex:預設
        {
            m_ChapterPlayTimes.text = "1";
        }
        else if (m_ChapterData.m_Times == 0)
        {
            m_ChapterPlayTimes.text = "∞";
        }
        else
        {
            m_ChapterPlayTimes.text = (m_ChapterData.m_Times - m_ChapterData.m_DayAccTimes) + "/" + m_ChapterData.m_Times;
        }
    }

    void UpdateTicket()
    {
        CSDatabase.ItemInfo Ticket = CSDatabase.instance.GetPassTicket();
        if (Ticket == null)
        {
            m_Ticket.text = "x 0";
        }
        else
        {
            m_Ticket.text = "x " + Ticket.Amount;
        }
    }

    public void OnCloseInformation()
    {
        // Clears the item tooltip, then plays the close effect; OnCloseInformationFinish
        // deactivates the panel when the effect ends.
        CSMessageItem.s_instance.OverItem(null);
        CSUIsManager.s_PanelEffect(m_Panel, false, OnCloseInformationFinish, true);
    }

    public void OnCloseInformationFinish()
    {
        gameObject.SetActive(false);
        CSUIsManager.s_SetChildList(gameObject, false);
    }
    #endregion

    /// <summary>
    /// Keeps only the first reward for each item ID, so every item appears once with the amount of
    /// its first entry.
    /// </summary>
    ArrayList GetReward()//取得獎勵列表
    {
        List<CSDatabase.RewardInfo> rewards = CSDatabase.instance.GetChapterRewardOfIconById(m_ChapterData.m_ID);

        ArrayList List = new ArrayList();
        foreach (CSDatabase.RewardInfo Reward in rewards)
        {
            bool haveItem = false;
            foreach (CSDatabase.RewardInfo reward in List)
            {
                if (reward.m_ID == Reward.m_ID)
                {
                    haveItem = true;
                }
            }

            if (!haveItem)
            {
                List.Add(Reward);
            }
        }

        return List;
    }

    /// <summary>
    /// Uses the count computed by ShowStraightButton, while OnStraightClick always asks for one
    /// play.
    /// </summary>
    public void OnStraightCountClick()
    {
        DoStraightClick(m_CanStraightCount);
    }

    public void OnStraightClick()
    {
        DoStraightClick(1);
    }

    /// <summary>
    /// Runs its checks in order: positive count, daily limit (which offers a reset), ticket
    /// presence, ticket amount, then AP. The request is sent only when all of them pass.
    /// </summary>
    void DoStraightClick(int Count)
    {
        if (Count <= 0)
        {
            return;
        }

        m_DoStraightCount = Count;

        // A daily limit of 0 means unlimited, so it never blocks here.
        if (m_ChapterData.m_Times > 0 && m_ChapterData.m_DayAccTimes >= m_ChapterData.m_Times)
        {
            ShowReset(Localization.Get("Message_BattleTimesFull"));
            return;
        }

        CSDatabase.ItemInfo Ticket = CSDatabase.instance.GetPassTicket();
        if (Ticket == null)
        {
            //token not enough
            return;
        }

        if (Ticket.Amount - m_DoStraightCount < 0)
        {
            string Text = Localization.Get("Message_NotEnough");
            // "##" in the message is replaced with the ticket's name.
            Text = Text.Replace("##", Ticket.m_name);
            CSMessageDisplay.s_instance.OnMessageDisplay(Text);
        }
        else
        {
            if (!CheckAP(Count))
                return;

            CSMessageWaitServer.s_instance.SetVisible(true);
            Hashtable res = null;
            // Offline, the response is built here and passed with the request. Rewards are
            // multiplied by the play count, AP drops by cost times count, and gold is random from
            // 1000 to 4999.
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                res = new Hashtable();
                ArrayList rewardItems = new ArrayList();
                ArrayList rewards = GetReward();
                foreach (CSDatabase.RewardInfo r in rewards)
                {
                    ArrayList rewardItem = new ArrayList();
                    rewardItem.Add(r.m_ID);
                    rewardItem.Add(r.m_Amount * m_DoStraightCount);
                    rewardItems.Add(rewardItem);
                }
                res.Add("ap", CSDataCenter.m_PKHallRoad.AP - m_ChapterData.m_AP_Need * m_DoStraightCount);
                res.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000);
                int getPlayerExp = m_ChapterData.m_Exp_Hallroad * m_DoStraightCount;
                int playerLV = CSDataCenter.m_PKHallRoad.LV;
                int playerExp = CSDataCenter.m_PKHallRoad.Exp + getPlayerExp;
                int playerExpMax = CSDatabase.instance.GetHallroadExp(playerLV);
                // Levels up while experience exceeds the current level's requirement, carrying the
                // remainder. Example: 80 + 50 = 130 against 100 gives the next level with 30.
                // Reaching the requirement exactly does not level up.
                while (playerExp > playerExpMax)
                {
                    playerLV += 1;
                    playerExp -= playerExpMax;
                    playerExpMax = CSDatabase.instance.GetHallroadExp(playerLV);
                }
                res.Add("player_lv", playerLV);
                res.Add("player_exp", playerExp);
                res.Add("get_player_exp", getPlayerExp);
                int gold = UnityEngine.Random.Range(1000, 5000);
                res.Add("gold", gold);
                res.Add("res", 0);
                res.Add("reward", rewardItems);
            }

            ArrayList ReplaceIDArray = CSGlobalScript.s_SendPacketRate();
            StraightAheadChapterC2S.Send(m_ChapterData.m_ID.ToString(), 1, m_DoStraightCount, ReplaceIDArray, res);
        }
    }

    /// <summary>
    /// Applies a successful result to the shared player data. AP and level are saved into
    /// CSGameManager before being overwritten, so the order of these assignments matters.
    /// </summary>
    public void StraigChapterFinish(int error, CSRespondData.StraightAheadChapterResult result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error == 0)
        {
            PacketHallRoad Data = CSDataCenter.m_PKHallRoad;
            Data.Coin_General += result.gold;

            CSGameManager.s_PKHallRoadApBefore = Data.AP;
            CSGameManager.s_PKHallRoadLevelBefore = Data.LV;
            Data.AP = result.ap;
            Data.APLastAddTime = result.ap_time;
            Data.LV = result.player_lv;
            Data.Exp = result.player_exp;
            CSGameManager.s_PKHallRoadLevelAfter = Data.LV;

            //增加物品
            {
                for (int i = 0; i < result.reward.Count; ++i)
                {
                    var t = result.reward[i];
                    CSDatabase.instance.SetItemData(t.id, t.amount);
                }
            }

            // The play count and ticket amount are reduced locally by the requested count, not by
            // anything in the result.
            m_ChapterData.m_DayAccTimes += m_DoStraightCount;
            m_MapReward.OnMessageDisplay(result, m_ChapterData);

            CSDatabase.ItemInfo Ticket = CSDatabase.instance.GetPassTicket();
            Ticket.Amount -= m_DoStraightCount;
            ShowUI();
        }
        else
        {
            // The error message key is built from the error code.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StraightAheadChapter_" + error.ToString()));
        }
    }

    public void OnResetClick()
    {
        ShowReset(string.Empty);
    }

    /// <summary>
    /// Builds the reset purchase prompt. The price comes from the cost table indexed by today's
    /// reset count, and the resets remaining are the VIP limit minus resets used. The first "##" is
    /// replaced before the second template line is appended, so each marker gets its own value.
    /// Text, which may be empty, is prefixed in the highlight colour.
    /// </summary>
    public void ShowReset(string Text)
    {
        CSDatabase.CSCostData Data = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, m_ChapterData.m_DayResetTimes);
        int Times = CSDataCenter.s_instance.m_VIP.m_LevelRestartTimes - m_ChapterData.m_DayResetTimes;
        string TextNow = Localization.Get("Message_BuyBattleTime");
        TextNow = TextNow.Replace("##", CSMessage.s_Color + Data.m_Cost + "[-]");
        TextNow += "\n(" + Localization.Get("Mes_BuyTimes") + ")";
        TextNow = TextNow.Replace("##", CSMessage.s_Color + Times + " / " + CSDataCenter.s_instance.m_VIP.m_LevelRestartTimes + "[-]");
        TextNow = CSMessage.s_Color + Text + "[-]\n" + TextNow;
        CSMessageChoose.s_instance.OnMessageDisplay(TextNow, ClcikResetOK);
    }

    void ClcikResetOK()
    {
        // Not enough virtual coin opens the purchase prompt and a reached VIP limit shows a
        // message; only otherwise is the reset request sent.
        CSDatabase.CSCostData Data = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, m_ChapterData.m_DayResetTimes);
        if (CSDataCenter.m_PKHallRoad.Coin_Virtual - Data.m_Cost < 0)
        {
            CSUIsManager.s_Load_Ask_IAP(null);
        }
        else if (CSDataCenter.s_instance.m_VIP.m_LevelRestartTimes - m_ChapterData.m_DayResetTimes <= 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"));
        }
        else
        {
            CSMessageWaitServer.s_instance.SetVisible(true);
            Hashtable res = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                res = new Hashtable();
                res.Add("res", 0);
                res.Add("coin", Data.m_Cost);

                // The offline result carries the price of the following reset, or 0 when the table
                // has no further step.
                Data = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, m_ChapterData.m_DayResetTimes + 1);
                if (Data != null)
                {
                    res.Add("next_coin", Data.m_Cost);
                }
                else
                {
                    res.Add("next_coin", 0);
                }

                res.Add("refresh_times", m_ChapterData.m_DayResetTimes + 1);
            }

            RestartChapterC2S.Send(m_ChapterData.m_ID.ToString(), res);
        }
    }

    /// <summary>
    /// On success, clears the day's play count, deducts the charged coin and stores the new reset
    /// count before redrawing.
    /// </summary>
    public void RestartChapterFinish(int error, CSRespondData.RestartChapter result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error == 0)
        {
            m_ResetButton.SetActive(false);
            m_ChapterData.m_DayAccTimes = 0;
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnPurchase("RestartChapter", result.coin, 1);
            }
            CSDataCenter.m_PKHallRoad.Coin_Virtual -= result.coin;

            m_ChapterData.m_DayResetTimes = result.refresh_times;

            ShowUI();
        }
        else
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RestartChapter_" + error.ToString()));
        }
    }

    public void OnBeginClick()
    {
        // Checks the level lock first, then the per-kind daily limits (normal offers a reset,
        // story and challenge only report it), then AP for one play.
        CSTutorialManager.Instance.Click( 0f );
        if (CSDataCenter.m_PKHallRoad.LV < m_ChapterData.m_UnlockLv)
        {
            string Mes = Localization.Get("Gym Lv Req:");
            string Unlock = Localization.Get("Unlock");
            string TextError = string.Format("{0} {1} {2}", Mes, m_ChapterData.m_UnlockLv, Unlock);
            CSMessageDisplay.s_instance.OnMessageDisplay(TextError);
        }
        else
        {
            if (m_InfoType == InfoType.Normal)
            {
                if (m_ChapterData.m_Times > 0 && m_ChapterData.m_DayAccTimes >= m_ChapterData.m_Times)
                {
                    ShowReset(Localization.Get("Message_BattleTimesFull"));
                    return;
                }
            }
            if (m_InfoType == InfoType.Special)
            {
                if (CSDataCenter.s_instance.m_SpecialTimes[m_ChapterData.m_Chapter] <= 0)
                {
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Message_BattleTimesFull"));
                    return;
                }
            }
            if (m_InfoType == InfoType.OutSide)
            {
                if (CSDataCenter.s_instance.m_OutSideTimes[m_ChapterData.m_Chapter] <= 0)
                {
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Message_BattleTimesFull"));
                    return;
                }
            }

            if (!CheckAP(1))
                return;

            InitBattleUI();
        }
    }

    /// <summary>
    /// Hides the panel, then either plays the chapter story with ShowStoryEnd as its callback or
    /// continues directly. During the tutorial, the chapter whose ID minus mode equals 1001030
    /// always skips the story.
    /// </summary>
    void InitBattleUI()
    {
        gameObject.SetActive(false);
		bool showStory = CSDataManager.s_instance.GetShowStory();
		
		//如果是严重教学过程中，强制跳过1-3
		if(CSTutorialManager.Instance.IsInTutorial() && m_ChapterData.m_ID - m_ChapterData.m_Mode == 1001030)
			ShowStoryEnd();
		else if( showStory )
            CSInterfaceStory.Show(m_ChapterData.m_ID, 0, ShowStoryEnd);
       else
            ShowStoryEnd();
    }
	
	private void ShowStoryEnd()
	{
		// The loading screen is shown before the UI switches to the fight.
		CSInterfaceBattleLoading.s_instance.SetVisible( true, null, false );

		EnterFight();
	}

    void LoadBody()
    {
        // Publishes the chapter and its NPC into static CSGameManager fields, where the battle
        // reads them.
        CSGameManager.s_ChapterData = m_ChapterData;
        CSGameManager.s_FightingNpcInfo =  CSDatabase.instance.GetNpcInfoById(m_ChapterData.m_NPCID);
    }

    void EnterFight()
    {
        // The return screen depends on the kind; a kind with no match leaves it empty.
        string BackUI = string.Empty;
        if (m_InfoType == InfoType.Normal)
        {
            BackUI = "InterfaceMapGeneral";
        }
        else if (m_InfoType == InfoType.Special)
        {
            BackUI = "InterfaceSpecial";
        }
        else if (m_InfoType == InfoType.OutSide)
        {
            BackUI = "InterfaceOutSideGame";
        }
        CSUIsManager.s_LoadMainUI("InterfaceFighting", BackUI);
    }

    /// <summary>
    /// Returns true when AP covers Count plays; otherwise it opens the AP prompt with ShowUI as its
    /// callback. Example: 30 AP, cost 12, count 3 gives 30 - 36 &lt; 0, which fails.
    /// </summary>
    bool CheckAP( int Count )
    {
        if (CSDataCenter.m_PKHallRoad.AP - m_ChapterData.m_AP_Need * Count < 0)
        {
            CSMessageChooseAP.s_instance.OnMessageDisplay(ShowUI);
            return false;
        }

        return true;
    }

    public void IconPress_0()
    {
        IconPress("1");
    }

    public void IconPress_1()
    {
        IconPress("2");
    }

    public void IconPress_2()
    {
        IconPress("3");
    }

    /// <summary>
    /// Shows the evaluation tooltip: a green title from key "EvaluateN" and a white body from
    /// "EvaluateND", where the three press handlers pass N as 1 to 3.
    /// </summary>
    void IconPress(string Index)
    {
        m_EvaluateDescription.SetActive(true);
        string Text = "[00FF00]" + Localization.Get("Evaluate" + Index) + "[-]\n";
        Text = Text + "[FFFFFF]" + Localization.Get("Evaluate" + Index + "D") + "[-]";
        m_EvaluateDescriptionText.text = Text;
    }

    /// <summary>
    /// Hides the evaluation tooltip; Start calls it so the tooltip begins hidden.
    /// </summary>
    void IconRelease()
    {
        m_EvaluateDescription.SetActive(false);
    }
	
	//打开教官故事
	public void ClickCG()
	{
        // Opens the kind-1 story for this chapter without a finish callback.
        CSInterfaceStory.Show(m_ChapterData.m_ID, 1);
	}

    public void ClickBlueprint()
    {
        m_MapBlueprint.Show();
    }
}
