/*
 * Runs the in-app purchase window. Awake registers s_instance, and Start calls Init. Init fills
 * the warning and VIP labels, destroys the previous item objects and rebuilds the product grid.
 * SortingData groups the purchase entries by m_IsMonth and adds the groups from the highest value
 * down. AddItem places each entry that can be shown in a two-column grid. A click on a card goes
 * through ClickItem to CSDataCenter.PurchaseProduct. ProductFinish then refreshes every card and
 * fires the one-shot s_PurchaseSucceededCB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;

public class CSInterfaceIAP : MonoBehaviour
{
    public static CSInterfaceIAP s_instance;

    [SerializeField]
    private UIPanel m_Panel;

    [SerializeField]
    private GameObject m_ItemPrefab;

    /// <summary>
    /// Instantiated card GameObjects. Init destroys them and clears this list before building the
    /// grid again.
    /// </summary>
    private ArrayList m_ItemArray = new ArrayList();

    /// <summary>
    /// The card scripts, which ProductFinish uses to refresh their texts after a purchase.
    /// </summary>
    private ArrayList m_ScriptArray = new ArrayList();

    [SerializeField]
    private UIScrollView m_ItemScrollView;

    [SerializeField]
    private UILabel m_VIP_Info;     // VIP資訊

    [SerializeField]
    private CSInterfaceIAP_VIP m_InterfaceIAP_VIP;

    [SerializeField]
    private UILabel m_WarnMessage;

    /// <summary>
    /// A one-shot callback run by ProductFinish and then set back to null, so each one set fires at
    /// most once.
    /// </summary>
    public static Action s_PurchaseSucceededCB = null;


    private void Awake()
    {
        s_instance = this;
        m_VIP_Info.color = Color.white;
    }

    private void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        s_instance = null;
    }

    public void Init()
    {
        // 顯示購買警示
        string WarnText = "IAP_Warn";
        // The warning is hidden when the lookup is empty or returns the key itself, so an
        // untranslated key never shows as raw text.
        if (string.IsNullOrEmpty(Localization.Get(WarnText)) == true || Localization.Get(WarnText) == WarnText )
        {
            m_WarnMessage.gameObject.SetActive( false );
        }
        else
        {
            m_WarnMessage.gameObject.SetActive( true );
            m_WarnMessage.text = Localization.Get(WarnText);
        }

        // VIP
        CSIAP Data = CSDataCenter.s_instance.GetMonthIAP();
        if( Data != null && Data.m_Value_First > 0 )
        {
            string Text = Localization.Get("VIP_Info");
            // Puts the first-purchase value in place of "##", coloured by [FF0000], then switches
            // back to [135BAB]. A value of 30 becomes "[FF0000]30[135BAB]".
            Text = Text.Replace("##", "[FF0000]" + Data.m_Value_First + "[135BAB]" );
            m_VIP_Info.text = "[135BAB]" + Text;
        }
        else
        {
            m_VIP_Info.text = string.Empty;
        }

        foreach (GameObject temp in m_ItemArray)
        {
            Destroy(temp);
        }
        m_ItemArray.Clear();

        // 依照月數區分項目分類
        SortingData();
        m_ItemScrollView.ResetPosition();
    }

    // 依照月數區分項目分類
    private void SortingData()
    {
        // 集合數據
        List<CSIAP> InAppData = CSDataCenter.s_instance.GetAllIAPData();

        // 區分月
        Dictionary<int, List<CSIAP>> MonthData = new Dictionary<int, List<CSIAP>>();

        // 分類
        foreach (CSIAP Data in InAppData)
        {
            // Groups entries by m_IsMonth. Within a group they keep the order that GetAllIAPData
            // returned.
            if (MonthData.ContainsKey(Data.m_IsMonth) == true)
            {
                MonthData[Data.m_IsMonth].Add(Data);
            }
            else
            {
                List<CSIAP> Datas = new List<CSIAP>();
                Datas.Add(Data);

                MonthData.Add(Data.m_IsMonth, Datas);
            }
        }

        // 建立排序
        while (MonthData.Count > 0)
        {
            int MaxMonth = 0;
            // 找出月的最大資料
            foreach (int Index in MonthData.Keys)
            {
                if (Index > MaxMonth)
                {
                    MaxMonth = Index;
                }
            }
            // 添加項目
            foreach (CSIAP Data in MonthData[MaxMonth])
            {
                AddItem(Data);
            }

            // 移除
            MonthData.Remove(MaxMonth);
        }
    }

    // 添加項目
    private void AddItem(CSIAP _Data)
    {
        // 是否要顯示項目
        if (_Data.m_IsHide == false)
        {
            // IAP訂單
            CSIAPManager.ProductInfo _ProductInfo = CSIAPManager.instance.GetItemByID(_Data.m_ID);

            // Entries that CSIAPManager has no product info for are skipped, as are entries
            // flagged m_IsHide.
            if (_ProductInfo != null)
            {
                // The slot comes from the number of cards already placed, so skipped entries leave
                // no gap. Cards 0 to 3 go to (0,0), (460,0), (0,-155) and (460,-155).
                int xIndex = m_ItemArray.Count % 2;
                int yIndex = m_ItemArray.Count / 2;

                // 實體化
                GameObject GO = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;

                // 設置起點
                GO.transform.parent = m_ItemScrollView.transform;
                GO.transform.localScale = Vector3.one;
                GO.transform.localPosition = new Vector3(460 * xIndex, -155 * yIndex);

                m_ItemArray.Add(GO);

                // 初始化Script
                CSInterfaceIAPItem Script = GO.gameObject.GetComponentInChildren<CSInterfaceIAPItem>();
                Script.SetData(this, _Data, _ProductInfo);
                m_ScriptArray.Add(Script);
            }
        }
    }

    public void ClickVIP()
    {
        m_InterfaceIAP_VIP.Show();
    }

    // 關閉
    public void ClickClose()
    {
        // Plays the panel close effect. CloseFinish runs when it ends.
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
    }

    /// <summary>
    /// Refreshes the nameplate's skill slot if it exists, then destroys the window, removes it from
    /// the UI manager's child list and unloads unused assets.
    /// </summary>
    public void CloseFinish()
    {
        if (CSUIRoleNameplate.instance != null)
        {
            CSUIRoleNameplate.instance.m_skillSlot2.Refresh();
        }

        Destroy(gameObject);
        CSUIsManager.s_SetChildList(gameObject, false);
        Resources.UnloadUnusedAssets();
    }

    // 選擇點數
    public void ClickItem(CSIAP data)
    {
        CSDataCenter.s_instance.PurchaseProduct(data);
    }

    /// <summary>
    /// Called after a purchase: re-runs UpdateText on each card so that bonus and month labels show
    /// the new state.
    /// </summary>
    public void ProductFinish()
    {
        foreach (CSInterfaceIAPItem script in m_ScriptArray)
        {
            script.UpdateText();
        }

        if (s_PurchaseSucceededCB != null)
        {
            s_PurchaseSucceededCB();
            s_PurchaseSucceededCB = null;
        }
    }
}
