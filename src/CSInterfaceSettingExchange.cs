/*
 * Runs a redeem-code panel. ClickExchange rejects any input whose length differs from the field's
 * character limit, destroys previously spawned reward objects, and sends the code through
 * CodeRedemptionC2S. A locally built reply table goes with the code only when there is no network
 * connection. The reply reaches CodeRedemptioResult through CodeRedemptionS2C.onRespond, which is
 * subscribed only while the component is enabled. On success, that method adds the returned
 * currencies, stores the previous level and AP in CSGameManager, overwrites the hall-road data,
 * and lays out one prefab per reward. m_DataList keeps those spawned objects until the next Clear.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceSettingExchange : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private GameObject m_ExchangeResult;
    [SerializeField]
    private UIInput m_ExchangeInput;

    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private UIScrollView m_ItemScrollView;
    /// <summary>
    /// Holds the spawned reward objects in layout order. Its Count also sets the x offset of the
    /// next object, so Clear must empty it for the layout to restart at x = 0.
    /// </summary>
    private ArrayList m_DataList = new ArrayList();

    private void OnEnable()
    {
        // Because the handler is subscribed in OnEnable and removed in OnDisable, a reply that
        // arrives while the panel is inactive is not handled here.
        CodeRedemptionS2C.onRespond += CodeRedemptioResult;
    }

    private void OnDisable()
    {
        CodeRedemptionS2C.onRespond -= CodeRedemptioResult;
    }

    public void Show()
    {
        gameObject.SetActive(true);

        CSUIsManager.s_PanelEffect(m_Panel, true);

        m_ExchangeResult.SetActive(false);
        m_ExchangeInput.defaultText = Localization.Get("Setting_ExchangeNote");
    }

    public void ClickCancel()
    {
        CSMessageItem.s_instance.OnMessageHide();

        CSUIsManager.s_PanelEffect(m_Panel, false, this.Hide);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ClickExchange()
    {
        CSMessageItem.s_instance.OnMessageHide();

        // Only codes of exactly characterLimit characters are sent. For example, with a limit of
        // 10, a 9-character entry shows Setting_ExchangeError1, and nothing is cleared or sent.
        if(m_ExchangeInput.value.Length != m_ExchangeInput.characterLimit)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_ExchangeError1"),3f);
            return;
        }

        // Clear runs before the request, so old reward icons disappear even if the reply later
        // carries an error.
        Clear();

        DoExchange();
    }

    public void AddItem()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable hashtable = null;
        // When offline, a reply table is built from the current hall-road values, with res 0, an
        // empty reward list and four vcoin entries. When online, null is sent in its place.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ArrayList RewardID = new ArrayList();

            ArrayList Vcoin = new ArrayList();
            Vcoin.Add(100);
            Vcoin.Add(200);
            Vcoin.Add(300);
            Vcoin.Add(100);

            hashtable = new Hashtable();
            hashtable.Add("res", 0);
            hashtable.Add("lv", CSDataCenter.m_PKHallRoad.LV);
            hashtable.Add("exp", CSDataCenter.m_PKHallRoad.Exp);
            hashtable.Add("ap", CSDataCenter.m_PKHallRoad.AP);
            // ap_time is APLastAddTime scaled by 1000.
            hashtable.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime*1000);
            hashtable.Add("reward", RewardID);
            hashtable.Add("vcoin", Vcoin);
            hashtable.Add("give_exp", 0);
            hashtable.Add("give_ap", 0);
        }

        CodeRedemptionC2S.Send(m_ExchangeInput.value, hashtable);
    }

    private void DoExchange()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

        // Builds the same payload as AddItem. The wait indicator shown here is hidden again at the
        // start of CodeRedemptioResult.
        Hashtable hashtable = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ArrayList RewardID = new ArrayList();
            ArrayList Vcoin = new ArrayList();
            Vcoin.Add(100);
            Vcoin.Add(200);
            Vcoin.Add(300);
            Vcoin.Add(100);

            hashtable = new Hashtable();
            hashtable.Add("res", 0);
            hashtable.Add("lv", CSDataCenter.m_PKHallRoad.LV);
            hashtable.Add("exp", CSDataCenter.m_PKHallRoad.Exp);
            hashtable.Add("ap", CSDataCenter.m_PKHallRoad.AP);
            hashtable.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime*1000);
            hashtable.Add("reward", RewardID);
            hashtable.Add("vcoin", Vcoin);
            hashtable.Add("give_exp", 0);
            hashtable.Add("give_ap", 0);
        }

        CodeRedemptionC2S.Send(m_ExchangeInput.value, hashtable);
    }

    public void CodeRedemptioResult(int Error, CSRespondData.CodeRedemptionData Result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        // A nonzero code selects the message key by suffix; for example, Error 5 shows
        // Localization.Get("CodeRedemption_5"). In that case the input, balances and result view
        // are left untouched.
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("CodeRedemption_" + Error.ToString()), 3f);
            return;
        }

        m_ExchangeResult.SetActive(true);
        m_ExchangeInput.value = string.Empty;

        // Currency amounts from the reply are added to the current balances, whereas AP, level and
        // exp further down are replaced outright.
        CSDataCenter.m_PKHallRoad.Coin_General += Result.gcoin;
        CSDataCenter.m_PKHallRoad.Coin_Virtual += Result.vcoin;
        CSDataCenter.m_PKHallRoad.Coin_PVP += Result.pcoin;
        CSDataCenter.m_PKHallRoad.Coin_Elite += Result.ecoin;

        if (CSTalkingData.s_instance != null)
        {
            // vcoin is reported to CSTalkingData only when that instance exists and the amount is
            // positive.
            if (Result.vcoin > 0)
            {
                CSTalkingData.s_instance.OnReward("CodeRedemption", Result.vcoin);
            }
        }

        // The list holds the items in reply order, then exp, gcoin, vcoin, pcoin and ap, each
        // added only when positive. ecoin is added to the balance but never listed.
        List<CSDatabase.RewardInfo> ResultList = new List<CSDatabase.RewardInfo>();

        foreach (var it in Result.reward)
        {
            // Each item is written to CSDatabase before it is listed, and its original_id and
            // original_amount are kept alongside it.
            CSDatabase.instance.SetItemData(it.id, it.amount);

            ResultList.Add(CSDatabase.NewRewardInfo(it.id, it.amount, it.original_id, it.original_amount));
        }

        if (Result.give_exp > 0)
        {
            ResultList.Add(CSDatabase.NewRewardInfo("exp", Result.give_exp, string.Empty, 0));
        }

        if (Result.gcoin > 0)
        {
            ResultList.Add(CSDatabase.NewRewardInfo("gcoin", Result.gcoin, string.Empty, 0));
        }

        if (Result.vcoin > 0)
        {
            ResultList.Add(CSDatabase.NewRewardInfo("vcoin", Result.vcoin, string.Empty, 0));
        }

        if (Result.pcoin > 0)
        {
            ResultList.Add(CSDatabase.NewRewardInfo("pcoin", Result.pcoin, string.Empty, 0));
        }

        if (Result.give_ap > 0)
        {
            ResultList.Add(CSDatabase.NewRewardInfo("ap", Result.give_ap, string.Empty, 0));
        }

        // 記錄前後等級
        PacketHallRoad Data = CSDataCenter.m_PKHallRoad;
        // The before-values must be read before Data is overwritten below. AP gets only a
        // before-value, while level gets both a before-value and an after-value.
        CSGameManager.s_PKHallRoadApBefore = Data.AP;
        CSGameManager.s_PKHallRoadLevelBefore = Data.LV;
        Data.AP = Result.ap;
        Data.APLastAddTime = Result.ap_time;
        Data.LV = Result.lv;
        Data.Exp = Result.exp;
        CSGameManager.s_PKHallRoadLevelAfter = Data.LV;

        this.ShowReward(ResultList);
    }

    private void Clear()
    {
        // The cast in the foreach requires every entry to be a GameObject; ShowReward is the only
        // place entries are added.
        foreach (GameObject it in m_DataList)
        {
            Destroy(it);
        }

        m_DataList.Clear();

        m_ExchangeResult.SetActive(false);
    }

    private void ShowReward(List<CSDatabase.RewardInfo> Data)
    {
        // 顯示獲獎物品: 經驗值, 金幣(ex,Fyc,Vfyc), 物品

        foreach (var it in Data)
        {
            GameObject go = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = m_ItemScrollView.transform;
            go.transform.localScale = Vector3.one;
            // Items sit 105 units apart on x, starting at 0. For example, the third reward, placed
            // when Count is 2, lands at x = 210.
            go.transform.localPosition = new Vector3(105 * m_DataList.Count, 0, 0);
            m_DataList.Add(go);

            CSItemObject go_jigsaw = go.gameObject.GetComponentInChildren<CSItemObject>();
            // Each item is shown with its RewardInfo, the flag true, and
            // CSMessageItem.s_instance.OverItem.
            go_jigsaw.ShowNewJigsawNumber(it, true, CSMessageItem.s_instance.OverItem);
            go_jigsaw.SetDragEnable(true);
        }

        // Runs once after all items are placed, so the scroll view resets against the finished
        // content.
        m_ItemScrollView.ResetPosition();
    }
}
