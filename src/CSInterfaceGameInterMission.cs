/*
 * Drives the intermission screen shown between fight rounds, where the player may buy back
 * durability with virtual coins or leave. EffectCallback toggles the screen open and closed. On
 * opening it shows the other UI, a looping scrolling message, and either the spend offer or the
 * leave button. A purchase runs from ClickSpend through a confirm dialog to SendBuyBlood. The
 * server answer arrives in ReceiveBuyBlood, which is subscribed only while the component is
 * enabled. ClickInterMissionEnd notifies the game manager and both role managers that the
 * intermission is over.
 */
using System;
using System.Collections;

using Holoville.HOTween;
using UnityEngine;

public class CSInterfaceGameInterMission : MonoBehaviour
{
    #region SerializeField

    /// <summary>
    /// 遊戲 - 幕間特效
    /// </summary>
    [SerializeField]
    CSPlayEffect m_GameInterMission;

    /// <summary>
    /// 其它UI
    /// </summary>
    [SerializeField]
    GameObject m_OtherUI;

    /// <summary>
    /// 訊息內容
    /// </summary>
    [SerializeField]
    UILabel m_MessageContent;

    /// <summary>
    /// 花費UI
    /// </summary>
    [SerializeField]
    GameObject m_SpendUI;

    /// <summary>
    /// 離開按鈕
    /// </summary>
    [SerializeField]
    GameObject m_Btn_Leave;

    /// <summary>
    /// 當前VIP幣
    /// </summary>
    [SerializeField]
    UILabel m_CurrentCoin;

    /// <summary>
    /// 總價
    /// </summary>
    [SerializeField]
    UILabel m_TotalPrice;

    /// <summary>
    /// 今日已使用時間
    /// </summary>
    [SerializeField]
    UILabel m_DayUseTime;

    #endregion    

    /// <summary>
    /// Cached in Start, so ClickInterMissionEnd relies on Start having run before any click.
    /// </summary>
    CSRoleStateManager m_RoleEnemy;

    CSRoleStateManager m_RolePlayer;

    CSDatabase.MessageInfo m_MessageInfo;    

    /// <summary>
    /// 0 means the intermission is closed and 1 means it is open; EffectCallback flips it on each
    /// call.
    /// </summary>
    int m_InterMissionEffectIndex;

    /// <summary>
    /// Gates the RunMessage/ResetMessage loop; once false, the chain stops at the next call after
    /// the current tween ends.
    /// </summary>
    bool m_RunMessageEnable;

    /// <summary>
    /// Price data for a durability purchase, loaded once in Start; while null, no price is written
    /// and ClickSpend does nothing.
    /// </summary>
    CSDatabase.CSCostData m_CostData = null;

    /// <summary>
    /// 檢查花費條件
    /// </summary>
    bool CheckSpend
    {
        // Durability above 70% never offers a purchase (e.g. 0.75 gives false); otherwise only
        // Noraml, Special and OutSide chapters offer it.
        get
        {
            #region 吃掉30%以上啥都不剩的機制

            if (CSGameManager.s_instance.m_RolePlayer.m_RoleData.PercentDurable > 0.7f)
            {
                return false;
            }

            #endregion

            if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml)
            {
                return true;
            }

            if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special)
            {
                return true;
            }

            if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Responses that arrive while the component is disabled are not handled here.
    /// </summary>
    void OnEnable()
    {
        BuyBloodS2C.onRespond += ReceiveBuyBlood;
    }

    void OnDisable()
    {
        BuyBloodS2C.onRespond -= ReceiveBuyBlood;
    }

    void Start()
    {
        m_RoleEnemy = CSEnemyStateManager.s_instance;
        m_RolePlayer = CSPlayerStateManager.s_instance;
        m_OtherUI.SetActive(false);

        m_CostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyBlood, true);
    }

    /// <summary>
    /// 幕間特效 - 回呼
    /// </summary>
    public void EffectCallback()
    {
        // m_RunMessageEnable must be set before ResetMessage, because ResetMessage does nothing
        // while it is false.
        if (m_InterMissionEffectIndex == 0)
        {
            m_RunMessageEnable = true;
            m_InterMissionEffectIndex = 1;
            ResetMessage();
            CSGameManager.s_instance.OnGameInterMissionStartEvent();
            m_OtherUI.SetActive(true);

            if (CSInterfaceGame.s_Instance != null)
            {
                CSInterfaceGame.s_Instance.ModeCommand(COMMAND_STATE.None);
            }
            
            // The spend UI and the leave button are shown as opposites, so exactly one of them is
            // visible.
            SpendUIEnable(CheckSpend);
            m_Btn_Leave.SetActive(!CheckSpend);

            if (m_CostData != null)
            {
                m_TotalPrice.text = m_CostData.m_Cost.ToString();
            }

            m_CurrentCoin.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
            // Shows the current purchase count in colour codes, yellow for the label and red for
            // the number.
            m_DayUseTime.text = CSColor.GetBBCode(255, 200, 0) + Localization.Get("DayUseTimes") + "\t" + CSColor.GetBBCode(255, 0, 0) + CSDatabase.instance.GetCost(CSDatabase.CostType.BuyBlood).m_Times;
        }
        else
        {
            // Closing path: it stops the message loop, resets the index and restores the saved
            // command state.
            m_RunMessageEnable = false;
            m_InterMissionEffectIndex = 0;
            CSGameManager.s_instance.OnGameInterMissionLeaveEvent();
            m_OtherUI.SetActive(false);

            if (CSInterfaceGame.s_Instance != null)
            {
                CSInterfaceGame.s_Instance.ModeCommand(CSCommandManager.s_CommandState);
            }
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayEffect(Action PlayEndCB)
    {
        m_GameInterMission.Play(PlayEndCB, false, float.MaxValue, true);
    }

    /// <summary>
    /// 點擊 - 幕間 - 離開
    /// </summary>
    public void ClickInterMissionEnd()
    {
        // Does nothing unless the intermission is open.
        if (m_InterMissionEffectIndex != 0)
        {
            if (CSInterfaceGame.s_Instance != null)
            {
                CSInterfaceGame.s_Instance.HideAutoRoundTime();
            }

            CSGameManager.s_instance.OnGameInterMissionEndEvent();

            //雙方角色恢復自由狀態
            m_RoleEnemy.OnGameInterMissionEndEvent();
            m_RolePlayer.OnGameInterMissionEndEvent();            
        }
    }

    /// <summary>
    /// 點擊花費
    /// </summary>
    public void ClickSpend()
    {
        if (m_CostData != null)
        {
            //判斷硬幣是否不足
            if ((CSDataCenter.m_PKHallRoad.Coin_Virtual - m_CostData.m_Cost) < 0)
            {
                CSUIsManager.s_Load_Ask_IAP(null);
            }
            else
            {
                string Message = Localization.Get("Store_Buy");
                // SendBuyBlood is handed to the choice dialog as its callback rather than called
                // here.
                CSMessageChoose.s_instance.OnMessageDisplay(Message, SendBuyBlood);
            }
        }        
    }

    void SendBuyBlood()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

        // Stays null when connected. Offline, it becomes a success reply with times one higher,
        // built from the costs at the current and next purchase counts.
        Hashtable Mock = null;

        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            CSDatabase.CSCostData NeedCostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.BuyBlood, CSDatabase.instance.GetCost(CSDatabase.CostType.BuyBlood).m_Times, false);
            CSDatabase.CSCostData NextCostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.BuyBlood, CSDatabase.instance.GetCost(CSDatabase.CostType.BuyBlood).m_Times + 1, false);

            Mock = new Hashtable();
            Mock.Add("res", "0");
            Mock.Add("times", CSDatabase.instance.GetCost(CSDatabase.CostType.BuyBlood).m_Times + 1);
            Mock.Add("need_coin", NeedCostData.m_Cost);
            Mock.Add("next_coin", NextCostData.m_Cost);
        }

        // Pauses the round timer during the request; each branch of ReceiveBuyBlood turns it back
        // on.
        CSInterfaceGameRoundTime.s_Update = false;
        BuyBloodC2S.Send(Mock);
    }

    void ReceiveBuyBlood(int Error, CSRespondData.ExchangeBloodData ResultData)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        // A failure shows the localized text for "BuyBlood_" plus the code, e.g. code 3 looks up
        // "BuyBlood_3", for 3 seconds.
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyBlood_" + Error), 3f);
            CSInterfaceGameRoundTime.s_Update = true;
            return;
        }

        // The purchase count and the coin deduction both come from the response.
        CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyBlood, ResultData.times);
        CSDataCenter.m_PKHallRoad.Coin_Virtual -= ResultData.need_coin;

        if (CSTalkingData.s_instance != null)
            CSTalkingData.s_instance.OnPurchase("BuyBlood", ResultData.need_coin, 1);

        // Sets both durability and blood to 80% of the limit, e.g. a limit of 1000 gives 800.
        float DurableLimit = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER].m_DurableLimit;
        CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER].Durable = DurableLimit * 0.8f;
        CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER].Blood = DurableLimit * 0.8f;

        // After a purchase, only leaving remains possible.
        SpendUIEnable(false);
        m_Btn_Leave.SetActive(true);

        CSInterfaceGameRoundTime.s_Update = true;
    }

    /// <summary>
    /// 執行訊息
    /// </summary>
    public void RunMessage()
    {
        if (m_RunMessageEnable)
        {
            // With a right pivot, the label slides to -Screen.width over 10 seconds and then calls
            // ResetMessage, which continues the loop.
            m_MessageContent.pivot = UIWidget.Pivot.BottomRight;
            CSCommonFunctionScript.LocalMoveTo(m_MessageContent.gameObject.transform, new Vector3(Screen.width * -1, 0, 0), 10f, EaseType.Linear, ResetMessage);
        }
    }

    /// <summary>
    /// 重置訊息
    /// </summary>
    public void ResetMessage()
    {
        if (m_RunMessageEnable)
        {
            // Picks a new random loading message and jumps the label to Screen.width in zero time.
            // The tween's completion then calls RunMessage, so the two methods keep alternating.
            m_MessageInfo = CSDatabase.instance.GetRandomMessageInfo(CSDatabase.MessageInfoType.Loading);
            m_MessageContent.text = m_MessageInfo.m_content;
            m_MessageContent.pivot = UIWidget.Pivot.BottomLeft;
            CSCommonFunctionScript.LocalMoveTo(m_MessageContent.gameObject.transform, new Vector3(Screen.width, 0, 0), 0f, EaseType.EaseInSine, RunMessage);
        }
    }

    public void SpendUIEnable(bool enable)
    {
        m_SpendUI.SetActive(enable);
    }
}
