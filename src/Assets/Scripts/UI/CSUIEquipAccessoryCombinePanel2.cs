/*
 * A confirm-and-quantity popup for turning fragments into their corresponding equipment or item.
 * Show loads the prefab once, and RefreshInfo works out the per-unit coin price, the cost in
 * fragments and the largest count that can be combined; equipment is capped at one. The add,
 * reduce and max buttons change the chosen count, and UpdateText redraws every label from the
 * fields. OnCombineClick sends the make request. OnCombineRespond applies the result locally by
 * taking off coins and fragments and adding the item, then refreshes any other open inventory and
 * equipment panels before the popup is destroyed.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIEquipAccessoryCombinePanel2 : MonoBehaviour
{
    [SerializeField] private UIPanel m_panel;
    [SerializeField] private Transform m_contents;

    /// <summary>
    /// 零件图标对象
    /// </summary>
    [SerializeField] private CSItemObject m_ItemObject;
    /// <summary>
    /// 造成的零件图标对象
    /// </summary>
    [SerializeField] private CSItemObject m_ToItemObject;
    /// <summary>
    /// 制作按钮
    /// </summary>
    [SerializeField] private UIButton m_MakeButton;
    [SerializeField] private UISprite m_MakeButtonBG;
    [SerializeField] private UILabel m_MakeButtonText;
    /// <summary>
    /// 现拥有数量
    /// </summary>
    [SerializeField] private UILabel m_OwnCount;
    /// <summary>
    /// 合成消耗的数量
    /// </summary>
    [SerializeField] private UILabel m_CombieCount;
    /// <summary>
    /// 每个碎片的价格
    /// </summary>
    [SerializeField] private UILabel m_SinglePrice;
    /// <summary>
    /// 当前选择的数量
    /// </summary>
    [SerializeField] private UILabel m_CurrentCount;
    /// <summary>
    /// 当前选择的数量总共价格
    /// </summary>
    [SerializeField] private UILabel m_TotalPrice;

    /// <summary>
    /// 来自面板
    /// </summary>
    [SerializeField] private CSFragmentFromWhereManager m_FragmentFromWhereManager;

    /// <summary>
    /// 每个零件碎片的价格
    /// </summary>
    private int m_SinglePriceValue = 0;
    /// <summary>
    /// 当前选择的个数
    /// </summary>
    private int m_NowCount = 0;
    /// <summary>
    /// 碎片信息
    /// </summary>
    private CSDatabase.FragmentInfo m_FragmentInfo;
    /// <summary>
    /// 需要消耗的碎片数
    /// </summary>
    private int m_Cost;
    /// <summary>
    /// 可合成的最大数值
    /// </summary>
    private int m_MaxValue;
    /// <summary>
    /// 拥有的碎片数量
    /// </summary>
    private int m_OwnerAmount;

    /// <summary>
    /// Set in Awake and Show's load callback, cleared in OnDestroy only when it still refers to
    /// this object.
    /// </summary>
    public static CSUIEquipAccessoryCombinePanel2 instance
    {
        get;
        private set;
    }

    public static bool isShow
    {
        get { return instance != null; }
    }

    /// <summary>
    /// Keeps the prefab hidden until BringPanel activates it, which is also when the response
    /// handler is attached.
    /// </summary>
    private void Awake()
    {
        instance = this;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Subscribed only while enabled; CSUIEquipAccessoryCombinePanel listens to the same event, so
    /// both can handle one reply.
    /// </summary>
    private void OnEnable()
    {
        MakeS2C.onRespond += OnCombineRespond;
    }

    private void OnDisable()
    {
        MakeS2C.onRespond -= OnCombineRespond;
    }

    private void OnDestroy()
    {
        m_FragmentInfo = null;
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// 刷新信息
    /// </summary>
    /// <param name="fragmentInfo"></param>
    private void RefreshInfo(CSDatabase.FragmentInfo fragmentInfo)
    {
        // The fragment is stored before the source list is filled and scrolled back to its start.
        m_FragmentInfo = fragmentInfo;
        m_FragmentFromWhereManager.SetData(m_FragmentInfo.m_id);
        m_FragmentFromWhereManager.m_ScrollView.ResetPosition();

        /// 设置碎片信息
        m_ItemObject.SetData(fragmentInfo.m_id, 0);
        /// 设置造成的零件信息
        m_ToItemObject.SetData(fragmentInfo.m_correspondingEquipment, 0);

        // Both count labels are forced visible on every refresh.
        m_OwnCount.gameObject.SetActive(true);
        m_CombieCount.gameObject.SetActive(true);

        // Price and count are reset so that the no-data branch leaves zero price and zero chosen
        // count.
        m_SinglePriceValue = 0;
        m_NowCount = 0;
        m_OwnerAmount = fragmentInfo.Amount;
        /// 消耗的个数
        m_Cost = fragmentInfo.m_condition[0];
        
        /// 判断能不能制作
        CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
        CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);
        // An inventory entry means equipment: the price comes from m_combineCostPrice[0] and the
        // maximum is capped at one.
        if (inventoryInfo != null)
        {
            m_MakeButton.gameObject.SetActive(true);
            /// 这是一件装备
            /// 价格
            m_SinglePriceValue = fragmentInfo.m_combineCostPrice[0];
            
            // Integer division: owning 25 with cost 10 gives 2 possible combines, clamped to 1
            // below for equipment; owning 7 gives 0, leaving the count at 0.
            m_MaxValue = m_OwnerAmount / m_Cost;
            if (m_MaxValue >= 1)
            {
                m_MaxValue = 1;
                m_NowCount = 1;
            }
        }
        else if (itemInfo != null)
        {
            m_MakeButton.gameObject.SetActive(true);
            m_SinglePriceValue = fragmentInfo.m_combineCostPrice[0];
            
            // Plain items keep the full quotient: 25 owned at cost 10 allows up to 2, starting the
            // chosen count at 1.
            m_MaxValue = m_OwnerAmount / m_Cost;
            if (m_MaxValue >= 1)
            {
                m_NowCount = 1;
            }
        }
        else
        {
            // With neither entry the make button is hidden and the labels show the reset zeros.
            m_MakeButton.gameObject.SetActive(false);
        }
        // UpdateText derives every label from the fields. With count 2, price 30, 25 owned and
        // cost 10, it shows price "30", count "2/2", total "60", owned "5/10" and consumed "2".
        UpdateText();
    }

    /// <summary>
    /// 更新文本信息
    /// </summary>
    private void UpdateText()
    {
        /// 设置制作一件结晶碎片所需要S币数量
        m_SinglePrice.text = m_SinglePriceValue.ToString();
        /// 现有数量
        m_CurrentCount.text = m_NowCount.ToString() + "/" + m_MaxValue.ToString();
        /// 所需总价
        m_TotalPrice.text = (m_NowCount * m_SinglePriceValue).ToString();
        ///  拥有碎片数量
        m_OwnCount.text = (m_OwnerAmount - m_NowCount * m_Cost).ToString() + "/" + m_Cost.ToString();
        ///  消耗碎片数量
        m_CombieCount.text = m_NowCount.ToString();
    }

    /// <summary>
    /// 弹出面板
    /// </summary>
    /// <param name="fragmentInfo"></param>
    private void BringPanel(CSDatabase.FragmentInfo fragmentInfo)
    {
        // Activation comes before RefreshInfo so the response subscription is in place; contents
        // then slide from x 700 to 0 while the panel fades in.
        this.gameObject.SetActive(true);
        RefreshInfo(fragmentInfo);

        m_panel.alpha = 0f;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear).AutoKill(true));

        m_contents.localPosition = new Vector3(700.0f, 0.0f, 0.0f);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0.0f, 0.0f)).Ease(EaseType.EaseInOutBack).OnComplete(delegate() 
        {
            // The tutorial step advances only after the entry slide finishes.
            CSTutorialManager.Instance.DoTutorial();
        }).AutoKill(true));
    }

    /// <summary>
    /// 收起面板
    /// </summary>
    public void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

        HOTween.Kill(m_contents);
        // Destroy comes when the exit slide completes, followed by the next tutorial step.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(700, 0.0f, 0.0f)).Ease(EaseType.EaseInOutBack).OnComplete(delegate()
        {
            Destroy(this.gameObject);
            CSTutorialManager.Instance.DoTutorial();
        }).AutoKill(true));
    }

    public static void Show(CSDatabase.FragmentInfo fragmentInfo)
    {
        if (instance == null)
        {
            // The panel becomes usable only in the load callback, which sets instance and opens
            // it.
            CSUIsManager.s_LoadChildUI("InterfaceEquipAccessoryCombinePanel2", delegate(GameObject go)
            {
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUIEquipAccessoryCombinePanel2>();
                instance.BringPanel(fragmentInfo);
            });
        }
        else
        {
            instance.BringPanel(fragmentInfo);
        }
    }

    public void OnCloseClick()
    {
        DropPanel();
    }

    /// <summary>
    /// Safe to call when no panel exists; the call is skipped.
    /// </summary>
    public static void Hide()
    {
        if (instance != null)
        {
            instance.DropPanel();
        }
    }

    #region 合成零件碎片
    /// <summary>
    /// 点击合成
    /// </summary>
    public void OnCombineClick()
    {
        // Equipment goes through EquipCombine and always sends a count of one; any other type goes
        // through ItemCombine with the chosen count.
        if (CSDatabase.instance.GetDataTypeById(m_FragmentInfo.m_correspondingEquipment) == CSDatabase.DataType.Equipment)
            /// 如果是装备
            EquipCombine();
        else
        /// 如果是零件
            ItemCombine();
    }

    /// <summary>
    /// 合成零件
    /// </summary>
    private void ItemCombine()
    {
        // Nothing is sent when the chosen count is zero, such as when too few fragments are owned.
        if (m_NowCount <= 0)
            return;
        /// S币不够
        if (CSDataCenter.m_PKHallRoad.Coin_General < m_SinglePriceValue * m_NowCount)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
            return;
        }
        // The tutorial click and the wait indicator come only after both checks pass;
        // OnCombineRespond hides the indicator.
        CSTutorialManager.Instance.Click();
        CSMessageWaitServer.s_instance.SetVisible(true);
        /// 合成零件
        Hashtable data = null;
        /// 如果不是联网状态
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            /// 合成成功
            data = new Hashtable();
            // When not connected, a table with res 0 and the corresponding item id is passed with
            // the request; when connected, null is passed.
            data.Add("res", 0);
            data.Add("id", m_FragmentInfo.m_correspondingEquipment);
        }
        /// 合成对应的数量
        MakeC2S.Send(m_FragmentInfo.m_id, m_NowCount, data);
    }

    /// <summary>
    /// 合成装备
    /// </summary>
    private void EquipCombine()
    {
        // Same coin check as ItemCombine, but the request always asks for one unit.
        if (m_NowCount == 0)
            return;
        /// S币不够
        if (CSDataCenter.m_PKHallRoad.Coin_General < m_SinglePriceValue * m_NowCount)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
            return;
        }
        Hashtable data = null;
        /// 如果不是联网状态
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            /// 合成成功
            data = new Hashtable();
            data.Add("res", 0);
            data.Add("id", m_FragmentInfo.m_correspondingEquipment);
        }
        /// 合成一个装备
        MakeC2S.Send(m_FragmentInfo.m_id, 1, data);
    }

    /// <summary>
    /// 合成回应
    /// </summary>
    /// <param name="error"></param>
    /// <param name="parameter"></param>
    private void OnCombineRespond(int error, Hashtable parameter)
    {
        // The wait indicator is hidden first so it clears on both the error and the success path.
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error != 0)
        {
            // Errors show the localized "Make_" plus code text for 3 seconds; the panel stays open
            // and nothing is deducted.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Make_" + error.ToString()), 3f);
            return;
        }

        // DropPanel only starts the half-second exit, so m_FragmentInfo and m_NowCount are still
        // valid for the rest of this method.
        DropPanel();
        // Local balances change as the request implied: price 30 with count 2 takes 60 coins, and
        // m_condition[0] of 10 takes 20 fragments.
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_FragmentInfo.m_combineCostPrice[0] * m_NowCount);
        CSDataCenter.m_PKHallRoad.Coin_General -= m_FragmentInfo.m_combineCostPrice[0] * m_NowCount;
        m_FragmentInfo.Amount -= m_FragmentInfo.m_condition[0] * m_NowCount;
            
        // An "id" in the reply overrides the fragment's corresponding item as the entry to add and
        // refresh.
        string inventoryDataID = m_FragmentInfo.m_correspondingEquipment;
        if (parameter != null && parameter.Contains("id"))
        {
            inventoryDataID = parameter["id"].ToString();
        }
        /// 更新碎片界面
        if (CSUIItemList.instance != null)
        {
            // Each other panel is refreshed only if it is currently open.
            CSUIItemList.instance.RefreshInfo(inventoryDataID);
        }
        /// 更新背包仓库
        CSDatabase.instance.SetItemData(inventoryDataID, m_NowCount);
        /// 提示
        CSMessageDisplay.s_instance.OnMessageDisplay("[00FF00]" + m_FragmentInfo.m_name + "[-]" + Localization.Get("Combine_Success"), 3f);
        /// 刷新主界面的信息
        if (CSUIEquipAccessoriesPanel.instance != null)
            CSUIEquipAccessoriesPanel.instance.RefreshEntries(m_FragmentInfo.Amount > 0);

        /// 刷新装备替换界面信息
        if (CSUIEquipAccessoryInsertPanel.instance != null)
        {
            // The open panels are refreshed with the id of the item just created.
            CSUIEquipAccessoryInsertPanel.instance.RefreshInfo(inventoryDataID);
        }

        /// 刷新装备制作面板信息
        if (CSUIEquipInfoPanel.instance != null)
        {
            // An open equipment info panel is refreshed instead of CSMakerFragment, which is shown
            // again only when the info panel is closed.
            CSUIEquipInfoPanel.instance.RefreshInfo(CSUIEquipInfoPanel.instance.inventoryInfo);
            CSUIEquipInfoPanel.instance.ResetMakerFragment();
        }
        else if (CSMakerFragment.s_instance != null)
        {
            CSMakerFragment.Show(CSMakerFragment.s_instance.EquipInfo);
        }

        /// 刷新背包
        if (CSUIInventory.instance != null)
        {
            // The inventory's equipment view is refreshed last, after the item data was updated
            // above.
            CSUIInventory.instance.RefreshEquipInfo();
        }
    }
    #endregion

    #region 添加，减少，最大数量

    /// <summary>
    /// 一次减少一个
    /// </summary>
    public void OnReduceClick()
    {
        // Once at least one combine is possible the count never drops below 1; with a maximum of 0
        // the count is already 0 and stays there.
        if (m_MaxValue >= 1 && m_NowCount == 1)
        {
            /// 什么都不做
        }
        else
        {
            if (m_NowCount != 0)
            {
                --m_NowCount;
                UpdateText();
            }
        }
    }

    /// <summary>
    /// 一次增加一个
    /// </summary>
    public void OnAddClick()
    {
        // Raises the count only up to m_MaxValue, which is 1 for equipment.
        if (m_NowCount < m_MaxValue)
        {
            ++m_NowCount;
            UpdateText();
        }
    }

    /// <summary>
    /// 设置为最大数量
    /// </summary>
    public void OnMaxClick()
    {
        // Can set the count to 0 when the maximum is 0, which the combine methods then reject.
        m_NowCount = m_MaxValue;
        UpdateText();
    }
    #endregion
}
