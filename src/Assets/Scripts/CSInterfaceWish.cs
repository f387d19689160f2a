/*
 * Runs the wish-pool exchange screen. Start loads the pool list from CSDataCenter, fills the tab
 * labels and icons, and opens pool 0. The consumables controller's callback feeds Refresh.
 * m_SendConsumeItem keeps the chosen count per item id, and m_CurrentExchange keeps the summed
 * exchange value, which drives the star bar, the reward tier and the exchange button. Exchanging
 * sends the chosen consumables to the server, with a locally built reply when offline. A
 * successful reply deducts the materials, shows the rewards and resets the pool through
 * ChangeType.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using static CSRespondData;

public class CSInterfaceWish : MonoBehaviour
{
    /// <summary>
    /// 抽獎標題
    /// </summary>
    [SerializeField]
    private UILabel m_TxtTitle;

    /// <summary>
    /// 活動期間
    /// </summary>
    [SerializeField]
    private UILabel m_TxtActiveDuring;

    /// <summary>
    /// 活動內容
    /// </summary>
    [SerializeField]
    private UILabel m_TxtContent;

    /// <summary>
    /// 兌换數值
    /// </summary>
    [SerializeField]
    private UILabel m_TxtExchangeValue;

    /// <summary>
    /// 活動圖示
    /// </summary>
    [SerializeField]
    private UISprite m_ImgIcon;

    /// <summary>
    /// 間隔號
    /// </summary>
    [SerializeField]
    private UISprite[] m_ImgInterval;

    /// <summary>
    /// 星星圖示
    /// </summary>
    [SerializeField]
    private UISprite[] m_ImgStar;
    
    /// <summary>
    /// 道具特效底下
    /// </summary>
    [SerializeField]
    private GameObject m_EffectAttach;

    /// <summary>
    /// 兌換特效物件
    /// </summary>
    [SerializeField]
    private GameObject m_EffectAddition;

    /// <summary>
    /// 兌換特效文字
    /// </summary>
    [SerializeField]
    private UILabel m_TxtEffectAddition;

    /// <summary>
    /// 兌換按鈕
    /// </summary>
    [SerializeField]
    private GameObject m_BtnExchange;

    /// <summary>
    /// 許願池列表
    /// </summary>
    [SerializeField]
    private UISprite[] m_ListImgTitle;

    /// <summary>
    /// 許願池列表標題
    /// </summary>
    [SerializeField]
    private UILabel[] m_ListTxtTitle;

    /// <summary>
    /// Reward preview panel opened by Click_ContentDetail.
    /// </summary>
    [SerializeField]
    private CSInterfaceWishContentDetail m_ContentDetail;

    [SerializeField]
    private CSWishConsumablesController m_ConsumablesController;

    /// <summary>
    /// 目前抽獎資訊
    /// </summary>
    private List<CSDataCenter.CSWishPoolData> m_ListWishData = new List<CSDataCenter.CSWishPoolData>();
    
    /// <summary>
    /// 送出的兌換材料紀錄
    /// </summary>
    private Dictionary<string, int> m_SendConsumeItem = new Dictionary<string, int>();

    /// <summary>
    /// 目前是哪個許願池
    /// </summary>
    private int m_WishDataIndex = 0;

    /// <summary>
    /// 目前兌換資訊
    /// </summary>
    private int m_CurrentExchange = 0;

    /// <summary>
    /// Subscribes to the static gacha reply event only while enabled, so a disabled or destroyed
    /// panel gets no replies.
    /// </summary>
    private void OnEnable()
    {
        startWishPoolGachaS2C.onRespond += OnRespond_StartWishPoolGacha;
    }

    private void OnDisable()
    {
        startWishPoolGachaS2C.onRespond -= OnRespond_StartWishPoolGacha;
    }

    private void Start()
    {
        m_ListWishData = CSDataCenter.s_instance.GetWishPoolDataList();

        for (int i = 0; i < m_ListTxtTitle.Length; ++i)
        {
            m_ListTxtTitle[i].gameObject.SetActive(m_ListWishData.Count > i);
            if (m_ListWishData.Count > i)
            {
                m_ListTxtTitle[i].text = m_ListWishData[i].m_Ttile;
            }
        }

        // Tab images beyond the pool count keep their sprite; an empty pool icon falls back to
        // A_button_01.
        for (int i = 0; i < m_ListImgTitle.Length; ++i)
        {
            if (m_ListWishData.Count > i)
            {
                if (string.IsNullOrEmpty(m_ListWishData[i].m_Icon))
                {
                    m_ListImgTitle[i].spriteName = "A_button_01";
                }
                else
                {
                    m_ListImgTitle[i].spriteName = m_ListWishData[i].m_Icon;
                }
            }
        }
        
        ChangeType(0);
    }

    /// <summary>
    /// 更換許願池
    /// </summary>
    /// <param name="typeIndex">許願池type.</param>
    private void ChangeType(int typeIndex)
    {
        // An index past the list blanks the texts but is still stored below, with progress reset
        // and no Refresh, since Refresh reads the pool at m_WishDataIndex.
        if (typeIndex >= m_ListWishData.Count)
        {
            m_TxtTitle.text = string.Empty;
            m_TxtActiveDuring.text = string.Empty;
            m_TxtContent.text = string.Empty;
            m_ImgIcon.spriteName = string.Empty;
        }
        else
        {
            if (string.IsNullOrEmpty(m_ListWishData[typeIndex].m_Icon))
            {
                m_ImgIcon.spriteName = "A_button_01";
            }
            else
            {
                m_ImgIcon.spriteName = m_ListWishData[typeIndex].m_Icon;
            }
            m_TxtTitle.text = m_ListWishData[typeIndex].m_Ttile;
            // Reads start date, ~, end date, then the end time as HH:mm appended directly; both
            // dates use the localized Wish_Date format.
            m_TxtActiveDuring.text = m_ListWishData[typeIndex].m_StartTime.ToString(Localization.Get("Wish_Date"));
            m_TxtActiveDuring.text += "~";
            m_TxtActiveDuring.text += m_ListWishData[typeIndex].m_EndTime.ToString(Localization.Get("Wish_Date"));
            m_TxtActiveDuring.text += m_ListWishData[typeIndex].m_EndTime.ToString("HH:mm");
            m_TxtContent.text = m_ListWishData[typeIndex].m_Content;

            m_ConsumablesController.Show(m_ListWishData[typeIndex].m_Consumables, (result) =>
            {
                Refresh(result);
            });
            m_ConsumablesController.ScrollResetPosition();
        }

        m_WishDataIndex = typeIndex;
        // Switching or reopening a pool drops every chosen consumable and resets the exchange
        // total to 0.
        m_SendConsumeItem = new Dictionary<string, int>();
        m_CurrentExchange = 0;
        if (typeIndex < m_ListWishData.Count)
        {
            Refresh(null);
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="item">替換兌換物品.</param>
    private void Refresh(CSItemCount item)
    {
        //如果exchange(item)超過最大值則不更新
        if (CheckExchangeIsMax(item))
        {
            // A refused change is undone on the item through SubtractExchangeCount, and nothing
            // else is redrawn.
            item.SubtractExchangeCount();
            return;
        }

        // With a null item, as from ChangeType, only the progress bar and button are redrawn.
        RefreshConsumables(item);
        RefreshExchange();
        RefreshButton();
    }

    /// <summary>
    /// 刷新兌換進度
    /// </summary>
    private void RefreshExchange()
    {
        // m_StarInterval maps exchange thresholds to reward id lists. Star i lights at the i-th
        // smallest threshold, and bar i fills between threshold i-1 (0 for the first) and
        // threshold i.
        Dictionary<int, List<string>> ListStarInterval = m_ListWishData[m_WishDataIndex].m_StarInterval;

        int LastExchangeStar = 0;

        for (int i = 0; i < m_ImgStar.Length; ++i)
        {
            if (ListStarInterval.Count > i)
            {
                int LimitExchangeNumer = int.MaxValue;

                foreach (var item in ListStarInterval)
                {
                    if (LimitExchangeNumer > item.Key && item.Key > LastExchangeStar)
                    {
                        LimitExchangeNumer = item.Key;
                    }
                }
                m_ImgStar[i].gameObject.SetActive(m_CurrentExchange >= LimitExchangeNumer);
                // Example with thresholds 10, 30, 60 and a total of 20: bar 0 gets 20/10, clamped
                // to 1, with its star lit. Bar 1 gets (20-10)/(30-10) = 0.5. Bar 2 is forced to 0
                // since 30 exceeds 20, and the label reads 20/60.
                float TempIntervalScale = (m_CurrentExchange - LastExchangeStar) / (LimitExchangeNumer * 1.0f - LastExchangeStar);

                if (LastExchangeStar > m_CurrentExchange)
                {
                    TempIntervalScale = 0;
                }
                if (TempIntervalScale > 1)
                {
                    TempIntervalScale = 1;
                }

                m_ImgInterval[i].transform.localScale = new Vector3(TempIntervalScale, 1f, 1f);
                LastExchangeStar = LimitExchangeNumer;
            }
            else
            {
                // m_ImgInterval is indexed in step with m_ImgStar; slots beyond the threshold
                // count are hidden and emptied.
                m_ImgStar[i].gameObject.SetActive(false);
                m_ImgInterval[i].transform.localScale = new Vector3(0f, 1f, 1f);
            }
        }

        // The denominator is the last threshold the loop reached, which is the largest when there
        // are at least as many star slots as thresholds.
        m_TxtExchangeValue.text = m_CurrentExchange + "/" + LastExchangeStar;
    }

    /// <summary>
    /// 檢查兌換是否超過最大值
    /// </summary>
    /// <returns><c>true</c>, if exchange is max was checked, <c>false</c> otherwise.</returns>
    /// <param name="item">兌換物件.</param>
    private bool CheckExchangeIsMax(CSItemCount item)
    {
        if(item == null)
        {
            return false;
        }

        // Finds the largest threshold. The change tested is the item's new total value minus what
        // its previously recorded count contributed.
        int MaxExchangeNumer = int.MinValue;
        foreach (var item2 in m_ListWishData[m_WishDataIndex].m_StarInterval)
        {
            if (MaxExchangeNumer < item2.Key)
            {
                MaxExchangeNumer = item2.Key;
            }
        }

        int itemExchangeTotalCount = item.TotalExchangeValue;
        if (m_SendConsumeItem.ContainsKey(item.m_Info.m_id))
        {
            itemExchangeTotalCount -= m_SendConsumeItem[item.m_Info.m_id] * item.ExchangeValue;
        }

        // A change is refused only when the total already stands at or above the largest threshold
        // and would end above it. With a largest threshold of 60: from 55, +10 is allowed and
        // reaches 65; from 65, +5 is refused, while -5 to 60 is allowed.
        int TempExchange = m_CurrentExchange + itemExchangeTotalCount;
        //值目前未達最大值
        if (m_CurrentExchange < MaxExchangeNumer)
        {
            return false;
        }
        //值未超過最大值
        if (TempExchange <= MaxExchangeNumer)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 刷新兌換材料
    /// </summary>
    private void RefreshConsumables(CSItemCount item)
    {
        if (item != null)
        {
            string sColorText = string.Empty;
            int itemExchangeTotalCount = 0;

            // An item's first change counts its whole total value; later changes count only the
            // difference from recorded count times ExchangeValue. Example: recorded count 2 at
            // ExchangeValue 5 is 10, so a new TotalExchangeValue of 15 adds +5.
            if (!m_SendConsumeItem.ContainsKey(item.m_Info.m_id))
            {
                itemExchangeTotalCount = item.TotalExchangeValue;
                m_SendConsumeItem.Add(item.m_Info.m_id, item.ExchangeCount);
            }
            else
            {
                itemExchangeTotalCount = m_SendConsumeItem[item.m_Info.m_id] * item.ExchangeValue;
                itemExchangeTotalCount = item.TotalExchangeValue - itemExchangeTotalCount;
                m_SendConsumeItem[item.m_Info.m_id] = item.ExchangeCount;

            }

            m_CurrentExchange = m_CurrentExchange + itemExchangeTotalCount;

            // Gains get a + sign and one color tag, losses another tag with their own minus sign;
            // a zero change plays no effect.
            if (itemExchangeTotalCount > 0)
            {
                sColorText += "[18FE00]+";
            }
            else if (itemExchangeTotalCount < 0)
            {
                sColorText += "[FF516D]";
            }
            if (itemExchangeTotalCount != 0)
            {
                // The template label is set before cloning so the clone carries the text, then the
                // clone is placed under m_EffectAttach at the template's local position and
                // played.
                m_TxtEffectAddition.text = sColorText + itemExchangeTotalCount;
                GameObject newExchangeEffect = GameObject.Instantiate(m_EffectAddition.gameObject);
                newExchangeEffect.transform.parent = m_EffectAttach.transform;
                newExchangeEffect.transform.localScale = Vector3.one;
                newExchangeEffect.transform.localPosition = m_EffectAddition.transform.localPosition;
                newExchangeEffect.gameObject.SetActive(true);

                CSPlayEffect EffectControl = newExchangeEffect.GetComponent<CSPlayEffect>();
                EffectControl.Play(null, true);

            }
        }
    }

    /// <summary>
    /// 刷新兌換確認按鈕
    /// </summary>
    private void RefreshButton()
    {
        // Holds the smallest threshold, so the button appears once the first tier is reached; an
        // empty table leaves int.MaxValue and the button hidden.
        int MaxExchangeNumer = int.MaxValue;
        foreach (var item in m_ListWishData[m_WishDataIndex].m_StarInterval)
        {
            if (MaxExchangeNumer > item.Key)
            {
                MaxExchangeNumer = item.Key;
            }
        }

        m_BtnExchange.SetActive(m_CurrentExchange >= MaxExchangeNumer);
    }

    #region 按鈕功能

    /// <summary>
    /// 換到0號Type
    /// </summary>
    private void Click_Type0()
    {
        ChangeType(0);
    }

    /// <summary>
    /// 換到1號Type
    /// </summary>
    private void Click_Type1()
    {
        ChangeType(1);
    }

    /// <summary>
    /// 換到2號Type
    /// </summary>
    private void Click_Type2()
    {
        ChangeType(2);
    }

    /// <summary>
    /// 換到3號Type
    /// </summary>
    private void Click_Type3()
    {
        ChangeType(3);
    }

    /// <summary>
    /// 關閉許願池面版
    /// </summary>
    private void Click_Close()
    {
        // The panel leaves the UI manager's child list before it is destroyed.
        CSUIsManager.s_SetChildList(gameObject, false);
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// 點擊打開獎勵提示
    /// </summary>
    private void Click_ContentDetail()
    {
        int CurrentInterval = GetCurrentExchangeInterval();
        m_ContentDetail.Show(m_ListWishData[m_WishDataIndex], CurrentInterval);
    }

    /// <summary>
    /// 兌換
    /// </summary>
    private void Click_Exchange()
    {
        Send_StartWishPoolGacha();
    }

    /// <summary>
    /// 傳送播放特效收到的物品資訊
    /// </summary>
    private void Send_StartWishPoolGacha()
    {
        // The wait indicator stays up until OnRespond_StartWishPoolGacha hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable noNetwork = null;
        // Offline, a reply is built locally: res 0 and one reward, the first id in the current
        // tier's list, with amount 1.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            noNetwork = new Hashtable();
            noNetwork.Add("res", 0);

            var data = m_ListWishData[m_WishDataIndex];

            int CurrentInterval = GetCurrentExchangeInterval();
            var rewards = data.m_StarInterval[CurrentInterval];
            ArrayList reward = new ArrayList();
            var reward1 = new Hashtable();
            reward1.Add("id", rewards[0]);
            reward1.Add("amount", 1);
            reward.Add(reward1);
            noNetwork.Add("reward", reward);

            var combine_raws = new ArrayList();


            var logistics = CSDatabase.instance.GetLogisticsInfoById(rewards[0]);
            // When that reward's logistics or inventory entry has m_currentOwn set, a
            // change_reward entry pairs its m_CombineFrom id and m_ToFragmentAmount with the
            // original id.
            if (logistics != null && logistics.m_currentOwn)   
            {
                var raw = new Hashtable();
                raw.Add("id", logistics.m_CombineFrom);
                raw.Add("amount", logistics.m_ToFragmentAmount);
                raw.Add("original_id", rewards[0]);
                raw.Add("original_amount", 1);
                combine_raws.Add(raw);
                noNetwork.Add("change_reward", combine_raws);
            }
             var inventory = CSDatabase.instance.GetInventoryInfoById(rewards[0]);
            if (inventory != null && inventory.m_currentOwn)
            {

                var raw = new Hashtable();
                raw.Add("id", inventory.m_CombineFrom);
                raw.Add("amount", inventory.m_ToFragmentAmount);
                raw.Add("original_id", rewards[0]);
                raw.Add("original_amount", 1);
                combine_raws.Add(raw);
                noNetwork.Add("change_reward", combine_raws);
            }
        }



        var type = m_ListWishData[m_WishDataIndex].m_Type;

        var consume = new Hashtable();
        // Only positive chosen counts are sent; noNetwork stays null while connected.
        foreach (var item in m_SendConsumeItem)
        {
            if (item.Value > 0)
            {
                consume.Add(item.Key, item.Value);
            }
        }

        startWishPoolGachaC2S.Send(type, consume ,noNetwork);
    }

    /// <summary>
    /// 收到Server兌換物品結果
    /// </summary>
    /// <param name="res">0成功，1失敗</param>
    /// <param name="result">兌換物品</param>
    private void OnRespond_StartWishPoolGacha(int res, CSRespondData.StartWishPoolGacha result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (res == 0)
        {
            //扣除材料
            foreach (var item in m_SendConsumeItem)
            {
                // Each sent count is subtracted from the item entry and the fragment entry with
                // that id, whichever exist.
                var itemInfo = CSDatabase.instance.GetItemInfoById(item.Key);
                if (itemInfo != null)
                {
                    itemInfo.Amount -= item.Value;
                }
                var fragmentInfo = CSDatabase.instance.GetFragmentInfoById(item.Key);
                if (fragmentInfo != null)
                {
                    fragmentInfo.Amount -= item.Value;
                }
            }

            ArrayList temp = new ArrayList();

            for (int count = 0; count < result.reward.Count; count++)
            {
				CSRespondData.Reward item = result.reward[count];

				temp.Add(CSDatabase.NewRewardInfo(item.id, item.amount, item.original_id, item.original_amount));
            }

            CSMessageItemClick.s_instance.ShowItemPanel(temp, null);
            
            // Reloading the same pool clears the chosen consumables and progress for the next
            // exchange.
            ChangeType(m_WishDataIndex);
            m_ConsumablesController.ScrollResetPosition();
        }
        else
        {
            // The failure code picks a localized message by suffix, shown for 3 seconds, and the
            // tutorial is ended.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("startWishPoolGacha_" + res), 3f);
            CSTutorialManager.Instance.TutorialEnd(true);
        }
    }

    #endregion

    #region 取得目前物品的兌換區域

    /// <summary>
    /// 取得目前物品的兌換區域
    /// </summary>
    /// <returns>目前區域</returns>
    private int GetCurrentExchangeInterval()
    {
        int CurrentInterval = 0;

        Dictionary<int, List<string>> Temp = m_ListWishData[m_WishDataIndex].m_StarInterval;

        int MinInterval = int.MaxValue;
        foreach (var key in Temp.Keys)
        {
            // Takes the largest threshold not above the total, or the smallest threshold when none
            // is reached. With thresholds 10, 30, 60: a total of 35 gives 30, and 5 gives 10.
            if (m_CurrentExchange >= key && key >= CurrentInterval)
            {
                CurrentInterval = key;
            }
            if (MinInterval > key)
            {
                MinInterval = key;
            }
        }
		if (CurrentInterval == 0)
		{
			CurrentInterval = MinInterval;
		}
        return CurrentInterval;
    }
	
    #endregion
}
