/*
 * Lists the player's mail in a scroll view, with unread mails first and read ones after, each
 * group ordered by m_Day with the largest first. Each row is handed the detail panel so it can
 * open it. The class also sends the claim-attachment and mark-read requests, building a local
 * success reply when there is no connection, and applies a claim result to coins, items and the
 * stored mail. Reply handlers are subscribed in OnEnable and removed in OnDisable. GetMailItem
 * keeps the mail and callback in fields that GetMailItemResult reads later, so a second claim sent
 * before the first reply would overwrite them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceMailbox : MonoBehaviour
{
    [SerializeField] private UIPanel m_Panel;
    [SerializeField] private CSInterfaceMailboxInfo m_InterfaceMailboxInfo;
    [SerializeField] private GameObject m_MailBox;


    [SerializeField] private GameObject m_ItemPrefab;
    [SerializeField] private UIScrollView m_ItemScrollView;

    [SerializeField] private UILabel m_NoMailText;

    /// <summary>
    /// Holds the row GameObjects; its Count also gives the index of the next row, which sets that
    /// row's vertical offset in NewItem.
    /// </summary>
    private ArrayList m_ItemArray = new ArrayList();
    private ArrayList m_ScriptItemArray = new ArrayList();


    private CSDataCenter.MailData m_GetMailData;
    private Action m_GetMailItemCB;

    private CSDataCenter.MailData m_ReadMailData;

    private void OnEnable()
    {
        // Paired with the removals in OnDisable, so a disabled or destroyed mailbox stops handling
        // server replies.
        ReceiveMailAnnexS2C.onRespond += GetMailItemResult;
        ReadMailS2C.onRespond += ReadMailResult;
    }

    private void OnDisable()
    {
        ReceiveMailAnnexS2C.onRespond -= GetMailItemResult;
        ReadMailS2C.onRespond -= ReadMailResult;
    }

    //! Unity API 初始化.
    private void Start()
    {
        // The detail panel starts hidden and is shown only when a row is clicked.
        m_InterfaceMailboxInfo.gameObject.SetActive(false);
        Show();
    }

    private void Clear()
    {
        if(m_ItemArray!=null)
        {
            foreach (GameObject item in m_ItemArray)
            {
                UnityEngine.Object.Destroy(item);
            }
            // Emptying the list resets Count to zero, so rebuilt rows start again at y 0.
            m_ItemArray.Clear();
        }
        m_ScriptItemArray.Clear();
    }

    public void Show()
    {
        SetBoxActive(true);
        // Each Show rebuilds the whole list from the data center. Clear must run before any
        // NewItem so that row positions restart from the top.
        Clear();
        
        Dictionary<long, CSDataCenter.MailData> MailControl = CSDataCenter.s_instance.GetAllMail();

        ArrayList SortMail = new ArrayList();


        foreach (KeyValuePair<long, CSDataCenter.MailData> kv in MailControl)
        {
            SortMail.Add(kv.Value);
        }        

        // ArrayList.Sort is not stable, so mails with equal m_Day may come out in any order.
        SortMail.Sort(new DayDoingComparer());


        //未讀
        foreach (CSDataCenter.MailData MailData in SortMail)
        {
            // Two passes over the sorted list place unread mails above read ones. A mail in any
            // other state gets no row.
            if(MailData.m_State== CSDataCenter.MailState.NotRead)
            {
                NewItem(MailData);
            }
        }

        //已讀
        foreach (CSDataCenter.MailData MailData in SortMail)
        {
            if (MailData.m_State == CSDataCenter.MailState.Read)
            {
                NewItem(MailData);
            }
        }
        
        // Uses the number of mails held, not the number of rows created.
        if (MailControl.Count>0)
        {
            m_NoMailText.gameObject.SetActive(false);
        }
        else
        {
            m_NoMailText.gameObject.SetActive(true);
        }
    }

    public void ResetPosition()
    {
        m_ItemScrollView.ResetPosition();
    }

    private void NewItem(CSDataCenter.MailData Data)
    {
        // The parent is set first, and the scale is then reset to one so the row keeps its prefab
        // size under the scroll view.
        GameObject item = UnityEngine.Object.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        item.transform.parent = m_ItemScrollView.transform;
        item.transform.localScale = Vector3.one;

        // Each row sits 125 units below the one before it. For example, the third row (Count 2) is
        // placed at y -250.
        item.transform.localPosition = new Vector3(0, -125 * m_ItemArray.Count, 0);
        m_ItemArray.Add(item);

        // The row component is looked up in the children, and it receives the detail panel so that
        // a click can open it.
        CSInterfaceMailboxItem temp = item.gameObject.GetComponentInChildren<CSInterfaceMailboxItem>();
        temp.SetData(m_InterfaceMailboxInfo, Data);      
        m_ScriptItemArray.Add(temp);
    }


    public void ClickClose()
    {
        // Plays the closing panel effect, with CloseFinish passed to it as the callback.
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
    }

    public void CloseFinish()
    {
        // Destroy takes effect at the end of the frame, so the calls after it still act on this
        // object.
        UnityEngine.Object.Destroy(this.gameObject);
        CSUIsManager.s_SetChildList(this.gameObject, false);
        Resources.UnloadUnusedAssets();//打開介面釋放資源
    }

    public void SetBoxActive(bool IsActive)
    {
        m_MailBox.SetActive(IsActive);
    }

    public void GetMailItem(CSDataCenter.MailData GetMailData, Action GetMailItemCB)
    {
        // The wait indicator is hidden again in GetMailItemResult.
        CSMessageWaitServer.s_instance.SetVisible(true);
        m_GetMailData = GetMailData;
        m_GetMailItemCB = GetMailItemCB;
        Hashtable Respond = null;
        // When offline, a reply table is built from the mail itself: res 0 plus a reward list of
        // [id, amount] pairs. When connected, Respond stays null.
        if(CSNetworkManager.s_NowNetwork.m_Connection==false)
        {
            ArrayList Item = new ArrayList();
            foreach(CSDatabase.RewardInfo RewardData in m_GetMailData.m_ItemData)
            {
                ArrayList Reward = new ArrayList();
                Reward.Add(RewardData.m_ID);
                Reward.Add(RewardData.m_Amount);
                Item.Add(Reward);
            }



            Respond = new Hashtable();
            Respond.Add("res", 0);
            Respond.Add("reward", Item);
        }
        ReceiveMailAnnexC2S.Send(m_GetMailData.m_ID, Respond);
    }

    public void GetMailItemResult(int Error, CSRespondData.GetMailItemData Result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        // On error, a message keyed "ReceiveMailAnnex_" plus the code is shown (error 2 uses
        // "ReceiveMailAnnex_2"). The mail is kept and the callback is not run.
        if(Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReceiveMailAnnex_" + Error.ToString()), 3);
            return;
        }

        // The four coin balances grow by the amounts in the reply.
        CSDataCenter.m_PKHallRoad.Coin_General += Result.gcoin;
        CSDataCenter.m_PKHallRoad.Coin_Virtual += Result.vcoin;
        CSDataCenter.m_PKHallRoad.Coin_PVP    += Result.pcoin;
        CSDataCenter.m_PKHallRoad.Coin_Elite  += Result.ecoin;

        // Talking Data Virutal coin reward // begin
        if(CSTalkingData.s_instance != null)
        {
            // Only a positive vcoin amount is reported, and only when the analytics instance
            // exists.
            if (Result.vcoin > 0)
            {
                CSTalkingData.s_instance.OnReward("ReceiveMailAnnex", (int)Result.vcoin);
            }
        }
        // Talking Data Virtual coin reward // end

        ArrayList ItemInfo = new ArrayList();
        foreach (CSRespondData.Reward reward in Result.reward)
        {
            // Every reward is stored, but only rewards whose original_id is not string.Empty are
            // collected for the popup.
            CSDatabase.instance.SetItemData(reward.id, reward.amount);
            if (reward.original_id!=string.Empty)
            {
                ItemInfo.Add(CSDatabase.NewRewardInfo(reward));
            }
        }

        // This removes the mail from stored data only. The visible list changes only when the
        // callback rebuilds it, as GetOK does.
        CSDataCenter.s_instance.RemoveMail(m_GetMailData.m_ID);
        if(ItemInfo.Count>0)
        {
            CSMessageItemClick.s_instance.ShowItemPanel(ItemInfo, null, int.MaxValue, false);
            CSMessageItemClick.s_instance.SetText(Localization.Get("EquipToFragment"));
        }
        else
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MailGetSuccess"), 3);
        }
        if(m_GetMailItemCB!=null)
        {
            m_GetMailItemCB();
        }   
    }


    public void SetMailRead(CSDataCenter.MailData ReadMailData)
    {
        // Already-read mail sends nothing, so opening the same mail again makes no request. The
        // local state becomes Read before the reply arrives, and ReadMailResult does nothing with
        // the error code.
        if(ReadMailData.m_State!= CSDataCenter.MailState.Read)
        {
            m_ReadMailData = ReadMailData;
            CSDataCenter.s_instance.SetMailState(m_ReadMailData.m_ID, CSDataCenter.MailState.Read);            
            Hashtable Respond = null;
            if (CSNetworkManager.s_NowNetwork.m_Connection == false)
            {
                Respond = new Hashtable();
                Respond.Add("res", 0);
            }

            ReadMailC2S.Send(ReadMailData.m_ID, Respond);
        }
    }


    public void ReadMailResult(int Error)
    {
    }

    /// <summary>
    /// Orders mails by m_Day with the largest first: for days 5 and 9, Compare returns 1, so 9
    /// comes before 5. Any non-MailData pair counts as equal.
    /// </summary>
    public class DayDoingComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSDataCenter.MailData) ||
                !(y is CSDataCenter.MailData))
            {
                return 0;
            }

            CSDataCenter.MailData Temp0 = (CSDataCenter.MailData)x;
            CSDataCenter.MailData Temp1 = (CSDataCenter.MailData)y;

            if (Temp0.m_Day < Temp1.m_Day)
            {
                return 1;
            }
            else if (Temp0.m_Day > Temp1.m_Day)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

}
