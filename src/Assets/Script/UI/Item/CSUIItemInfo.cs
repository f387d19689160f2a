/*
 * Shows a detail panel for the selected storehouse item or fragment and carries out selling,
 * using, combining and info actions on it. One of the two BringPanel overloads fills the labels
 * and buttons through RefreshItemInfo or RefreshDebrisInfo and slides the contents in; DropPanel
 * slides them back out. Use sends a use request or opens a secondary panel, depending on the
 * fragment type or item effect code. UseItemResponse, subscribed only while the panel is enabled,
 * applies the server result to the player data and then refreshes the shown item. Only one of
 * m_itemInfo and m_fragmentInfo is set after each refresh, and every action branches on which one
 * it is.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSUIItemInfo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only when it still points to this panel, so a newer
    /// panel's registration is kept.
    /// </summary>
    public static CSUIItemInfo instance { get; private set; }

    [SerializeField]
    Transform m_contents;
    [SerializeField]
    UILabel m_name;
    [SerializeField]
    GameObject m_SellPricePanel;
    [SerializeField]
    UILabel m_amount;
    [SerializeField]
    UILabel m_price;
    [SerializeField]
    UILabel m_description;
    [SerializeField]
    UILabel m_Requirement;

    [SerializeField]
    UIButton m_CombineOrDetailButton;

    [SerializeField]
    UISprite m_MoneyIcon;
    [SerializeField]
    UISprite m_CombineOrDetailBG;
    [SerializeField]
    UILabel m_CombineOrDetailText;

    [SerializeField]
    UILabel m_SellOrUseText;

    [SerializeField]
    GameObject m_SellAndCombineButtons;
    /// <summary>
    /// repeat sell ,use
    /// </summary>
    [SerializeField]
    UIButton m_SellOrUseButton;

    [SerializeField]
    GameObject m_SellButtonOnly;
    [SerializeField]
    GameObject m_UseButtonMax;

    /// <summary>
    /// Only one of these two is non-null after a refresh, because each refresh method clears the
    /// other.
    /// </summary>
    CSDatabase.ItemInfo m_itemInfo;
    CSDatabase.FragmentInfo m_fragmentInfo;
    /// <summary>
    /// Resting local position of m_contents, cached in Awake; the slide tweens start or end 380
    /// units to the left of it.
    /// </summary>
    Vector3 m_orgPos;
    /// <summary>
    /// Vertical gap placed between the amount label and the requirement label in RefreshDebrisInfo.
    /// </summary>
    float m_lineDistance = 30;

    [SerializeField]
    GameObject m_UIStoreHouseEatExpPanelPrefab;
    CSUIStoreHouseEatExpPanel m_UIStoreHouseEatExpPanel;

    [SerializeField]
    CSFragmentFromWhereManager m_FragmentFromWhereManager;
    /// <summary>
    /// NGUI delegates bound by method name, so renaming OnUseClick or OnSellClick silently breaks
    /// the single sell/use button.
    /// </summary>
    EventDelegate m_SellDelegate;
    EventDelegate m_UseDelegate;

    /// <summary>
    /// Becomes true after a successful use response, and decides whether OnDestroy logs a no-action
    /// stockroom visit.
    /// </summary>
    public bool m_HaveAction = false;

    void Awake()
    {
        instance = this;
        m_amount.color = Color.white;
        // Cached before any tween moves the contents, so it must stay ahead of the first
        // BringPanel.
        m_orgPos = m_contents.localPosition;
        m_Requirement.text = string.Empty;
        m_SellButtonOnly.SetActive(false);
        this.m_FragmentFromWhereManager.gameObject.SetActive(false);

        m_UseDelegate = new EventDelegate(this, "OnUseClick");
        m_SellDelegate = new EventDelegate(this, "OnSellClick");

        // The panel hides itself once it is set up; BringPanel reactivates it, so Awake runs only
        // on the first activation.
        this.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // The handler is attached only while the panel is enabled, so a hidden panel ignores use
        // responses.
        UseItemS2C.onRespond += new System.Action<int, Hashtable>(UseItemResponse);
      
    }

    void OnDisable()
    {
        // Removing a new delegate instance works because delegate equality compares target and
        // method.
        UseItemS2C.onRespond -= new System.Action<int, Hashtable>(UseItemResponse);
    }

    void OnDestroy()
    {
        // Skipped during application quit, when the data center may already be torn down.
        if (!CSGameApplication.isQuitting)
        {
            if (m_HaveAction==false)
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Stockroom, 0, CSRoleInteractiveLoc.Null);
        }
        m_itemInfo = null;
        m_fragmentInfo = null;
        // The exp panel is created lazily by Use and owned by this panel, so it is destroyed with
        // it.
        if (m_UIStoreHouseEatExpPanel != null)
        {
            Destroy(m_UIStoreHouseEatExpPanel.gameObject);
            m_UIStoreHouseEatExpPanel = null;
        }
        if (m_UseDelegate != null)
        {
            m_UseDelegate.Clear();
            m_UseDelegate = null;
        }
        if (m_SellDelegate != null)
        {
            m_SellDelegate.Clear();
            m_SellDelegate = null;
        }
        if (instance == this)
        {
            instance = null;
        }
    }
    void NotifyNoItem()
    {
        string text = Localization.Get("UseNotOwner");
        // Puts the item name and the localized text on two lines, each wrapped in NGUI color tags.
        string message = string.Format("[FF6699]{0}\n[FFFFFF]{1}!", m_itemInfo.m_name, text);
        CSMessageClick.s_instance.OnMessageDisplay(message, null);
    }
    void RefreshItemInfo(CSDatabase.ItemInfo info)
    {
        // Clearing the fragment first makes every later action treat the panel as showing an item.
        this.m_fragmentInfo = null;
        m_itemInfo = info;

        m_name.text = info.m_name;
        string text = Localization.Get("Store_OwnDescription");
        string maxAmount = "/999";
        // Rank items have no cap, so their amount shows without the "/999" suffix.
        if (CSDatabase.instance.GetDataTypeById(info.m_id) == CSDatabase.DataType.RankItem) maxAmount = string.Empty;
        // For an amount of 12 the "##" marker becomes "[00FF00]12/999[-]", or "[00FF00]12[-]" for
        // a rank item.
        text = text.Replace("##", "[00FF00]" + info.Amount.ToString() + maxAmount + "[-]");
        m_amount.text = string.Format(text);



        // Starts as the sell price and may be replaced by the effect value below; its final value
        // picks the price panel state.
        int sellPrice = info.m_sellPrice;

        m_description.text = info.m_description;
        
        m_CombineOrDetailButton.isEnabled = true;
        m_CombineOrDetailBG.color = Color.white;
        m_CombineOrDetailText.text = Localization.Get("Use");


        m_SellOrUseText.text = Localization.Get("Sell");

        m_UseButtonMax.SetActive(false);

        // Each of these eleven effect codes has a matching branch in Use.
        bool itemCanUse = false;
        if (info.m_effectCode == CSDatabase.ItemEffectCode.Exp1 ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Exp2 ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Gold2 ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Activity ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Blueprint ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Fukubukuro ||
            info.m_effectCode == CSDatabase.ItemEffectCode.GashaponTicket ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Vip_Day ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Vip_Week ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Vip_Month ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Training)
        {
            itemCanUse = true;
        }

        // Sellable and usable items show both buttons; sellable only shows one button bound to
        // selling; usable only shows one button bound to using, except Gold2, which shows the
        // max-use button; neither shows no action buttons.
        if (info.m_sellPrice > 0)
        {
            if (itemCanUse == false)
            {
                m_SellAndCombineButtons.SetActive(false);
                m_SellButtonOnly.SetActive(true);
                m_SellOrUseText.text = Localization.Get("Sell");
                // The single button is shared between selling and using, so its old handler is
                // cleared before the new one is added.
                m_SellOrUseButton.onClick.Clear();
                m_SellOrUseButton.onClick.Add(m_SellDelegate);
            }
            else
            {
                m_SellAndCombineButtons.SetActive(true);
                m_SellButtonOnly.SetActive(false);
            }
        }
        else
        {
            if (itemCanUse == true)
            {
                if (info.m_effectCode == CSDatabase.ItemEffectCode.Gold2)
                {
                    m_UseButtonMax.SetActive(true);
                    m_SellAndCombineButtons.SetActive(false);
                    m_SellButtonOnly.SetActive(false);
                }
                else
                {
                    m_SellAndCombineButtons.SetActive(false);
                    m_SellButtonOnly.SetActive(true);
                    m_SellOrUseText.text = Localization.Get("Use");
                    m_SellOrUseButton.onClick.Clear();
                    m_SellOrUseButton.onClick.Add(m_UseDelegate);
                }
            }
            else
            {
                m_SellAndCombineButtons.SetActive(false);
                m_SellButtonOnly.SetActive(false);
            }
        }

        m_SellPricePanel.SetActive(true);
        // Gold2 and Activity items show their effect value as the price with their own icon,
        // PassTicket items hide the price, and all others show the coin icon.
        if (info.m_effectCode == CSDatabase.ItemEffectCode.Gold2)
        {
            m_MoneyIcon.spriteName = "UI_Icon_Cash";
            sellPrice = info.m_effectValue;
        }
        else if (info.m_effectCode == CSDatabase.ItemEffectCode.Activity)
        {
			m_MoneyIcon.spriteName = "heart_icon";
            sellPrice = info.m_effectValue;
        }
        else if (info.m_effectCode == CSDatabase.ItemEffectCode.PassTicket)
        {
            m_SellPricePanel.SetActive(false);
        }
        else
        {
            m_MoneyIcon.spriteName = "UI_Icon_Coin";
        }
        // An item used up to zero slides the panel away and clears the list selection; otherwise
        // the list only refreshes its selected entry.
        if (info.Amount <= 0)
        {
            DropPanel();
            if (CSUIItemList.instance != null)
                CSUIItemList.instance.RefreshInfo(string.Empty);
        }
        else if (CSUIItemList.instance != null) CSUIItemList.instance.RefreshSelected();
        // This runs last, so it decides the price panel's final visibility for every branch above,
        // including the one that hid it.
        if (sellPrice > 0)
        {
            m_price.text = sellPrice.ToString();
            m_SellPricePanel.SetActive(true);
        }
        else
        {
            m_SellPricePanel.SetActive(false);
        }
    }
    void RefreshDebrisInfo(CSDatabase.FragmentInfo info)
    {

        // Fragments always show the price and the two-button layout, so these are reset from
        // whatever an item view left.
        m_SellPricePanel.SetActive(true);
        m_SellAndCombineButtons.SetActive(true);
        m_SellButtonOnly.SetActive(false);
        m_UseButtonMax.SetActive(false);

        // Clearing the item makes Use, OnSellClick and OnShowWhereClick treat the panel as showing
        // a fragment.
        m_itemInfo = null;
        m_fragmentInfo = info;

        m_name.text = info.m_name;
        string text = Localization.Get("Store_OwnDescription");
        text = text.Replace("##", "[00FF00]" + info.Amount.ToString() + "[-]");
        m_amount.text = string.Format(text);

        m_MoneyIcon.spriteName = "UI_Icon_Coin";
        m_price.text = info.m_sellPrice.ToString();

        m_description.text = info.m_description;
        text = Localization.Get("CombineDebrisRequire");
        text = text.Replace("##", "[00FF00]" + info.Amount.ToString() + "[-]");
        // m_condition[0] is the count needed to combine; owning 7 of 10 appends " 7/10" to the
        // localized text.
        m_Requirement.text = text + " " + info.Amount.ToString() + "/" + info.m_condition[0].ToString();
        // Converts the amount label's world position into the requirement label's parent space and
        // places the requirement one line distance below it, keeping its x.
        m_Requirement.transform.localPosition = new Vector3(m_Requirement.transform.localPosition.x, m_Requirement.transform.parent.InverseTransformPoint(m_amount.transform.position).y - m_lineDistance);

        // Set before the type check so the disabled branch below can replace it with the greyed
        // sprite.
        m_CombineOrDetailBG.spriteName = "pillbutton_red";
        // Equipment and supply fragments turn the button into an info button and return early,
        // skipping the combine check.
        if (info.m_fragmentType == CSDatabase.FragmentType.Equipment || info.m_fragmentType == CSDatabase.FragmentType.Supply)
        {
            m_CombineOrDetailButton.isEnabled = true;
            m_CombineOrDetailBG.color = Color.white;
            m_CombineOrDetailText.text = Localization.Get("Info");
            return;
        }
        else if (info.m_fragmentType == CSDatabase.FragmentType.Accessory || info.m_fragmentType == CSDatabase.FragmentType.Blueprint)
        {
            // Combining is enabled only once the owned count reaches the requirement; 10 of 10
            // enables it, 9 of 10 disables it.
            if (info.Amount >= info.m_condition[0])
            {
                m_CombineOrDetailButton.isEnabled = true;
                m_CombineOrDetailBG.color = Color.white;
            }
            else
            {
                m_CombineOrDetailButton.isEnabled = false;
                m_CombineOrDetailBG.spriteName = "SC_button_C";
            }
            m_CombineOrDetailText.text = Localization.Get("Combine");

        }
    }

    public void BringPanel(CSDatabase.ItemInfo info)
    {
        // Activated before refreshing so the labels and buttons update on a live object.
        this.gameObject.SetActive(true);
        RefreshItemInfo(info);
        // Jumps the contents 380 units left, then tweens them back to the resting position over
        // 0.3 seconds.
        m_contents.localPosition = new Vector3(m_orgPos.x - 380, m_orgPos.y, m_orgPos.z);
        // Any running tween on the contents is stopped first so a drop and a bring can't fight
        // over the position.
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
            .Prop("localPosition", m_orgPos)
                     .Ease(Holoville.HOTween.EaseType.Linear)
            .OnComplete(() =>
            {
                // Button groups are snapped to their parent's origin once the slide ends.
                m_SellAndCombineButtons.transform.localPosition = Vector3.zero;
                m_SellButtonOnly.transform.localPosition = Vector3.zero;
            })
            .AutoKill(true));
    }

    public void BringPanel(CSDatabase.FragmentInfo info)
    {
        this.gameObject.SetActive(true);
        RefreshDebrisInfo(info);
        m_contents.localPosition = new Vector3(m_orgPos.x - 380, m_orgPos.y, m_orgPos.z);
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
            .Prop("localPosition", m_orgPos)
            .Ease(Holoville.HOTween.EaseType.Linear)
            .OnComplete(() =>
            {
                // The fragment view advances the tutorial only after it has fully slid in.
                CSTutorialManager.Instance.DoTutorial();
            }
            )
            .AutoKill(true));
    }

    /// <summary>
    /// Only slides the contents out; the panel object itself stays active.
    /// </summary>
    public void DropPanel()
    {
        Holoville.HOTween.HOTween.Kill(m_contents);
        Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
            .Prop("localPosition", new Vector3(m_orgPos.x - 380, m_orgPos.y, m_orgPos.z))
                     .Ease(Holoville.HOTween.EaseType.Linear)
            .AutoKill(true));
    }

    public void OnUseClick()
    {
        Use(1);
    }

    public void OnUseClickAll()
    {
        // Uses the whole stack of the shown item in one request; does nothing for fragments.
        if (m_itemInfo != null)
            Use(m_itemInfo.Amount);
    }
    void Use(int Amount)
    {
        // For fragments there is no use request: the detail or combine panel for the fragment type
        // is toggled open or closed.
        if (m_fragmentInfo != null)
        {
            switch (m_fragmentInfo.m_fragmentType)
            {
                case CSDatabase.FragmentType.Equipment:
                    if (CSUIStoreHouseEquipDetailPanel.isShow)
                    {
                        CSUIStoreHouseEquipDetailPanel.Hide();
                    }
                    else
                    {
                        CSUIStoreHouseEquipDetailPanel.Show(m_fragmentInfo);
                    }
                    break;
                case CSDatabase.FragmentType.Supply:
                    if (CSUIStoreHouseSupplyDetailPanel.isShow)
                    {
                        CSUIStoreHouseSupplyDetailPanel.Hide();
                    }
                    else
                    {
                        CSUIStoreHouseSupplyDetailPanel.Show(m_fragmentInfo);
                    }
                    break;
                case CSDatabase.FragmentType.Accessory:
                case CSDatabase.FragmentType.Blueprint:
                    if (CSUIEquipAccessoryCombinePanel2.isShow)
                    {
                        CSUIEquipAccessoryCombinePanel2.Hide();
                    }
                    else
                    {
                        CSUIEquipAccessoryCombinePanel2.Show(m_fragmentInfo);
                    }

                    // The tutorial is told about the click on both opening and closing the combine
                    // panel.
                    CSTutorialManager.Instance.Click();
                    break;
            }
            return;
        }
        if (m_itemInfo == null) return;
        // These effect codes are consumed by a direct server request with the given amount.
        if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Exp1
            || m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Gold2
            || m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Activity
            || m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Fukubukuro
            || m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.GashaponTicket
            || m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Training)
        {
           
            if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Exp1)
            {
                CSDatabase.CSExp maxInfo = CSDatabase.instance.GetMaxExpData();
                // Exp items are refused locally once the hall road level has reached the top level
                // in the exp table, and no request is sent.
                if (CSDataCenter.m_PKHallRoad.LV >= maxInfo.m_Lv )
                {
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("HallRoadLevelUpMax"), 1.5f);
                    return;
                }
            }

            // The wait indicator stays up until UseItemResponse hides it.
            CSMessageWaitServer.s_instance.SetVisible(true);
            Hashtable pseudo = null;
            // Without a connection a response-shaped table is built with a zero result and the id
            // and amount that UseItemResponse reads, and it goes out with the request.
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                pseudo = new Hashtable();
                pseudo.Add("res", 0);
                pseudo.Add("id", m_itemInfo.m_id);
                pseudo.Add("amount", Amount);
            }
            UseItemC2S.Send(m_itemInfo.m_id, Amount, string.Empty, pseudo);
        }
        else if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Exp2)
        {
            // The exp panel is instantiated once and reused on later clicks.
            if (m_UIStoreHouseEatExpPanel == null)
            {
                GameObject go = GameObject.Instantiate(m_UIStoreHouseEatExpPanelPrefab) as GameObject;
                if (go != null)
                {
                    m_UIStoreHouseEatExpPanel = go.GetComponent<CSUIStoreHouseEatExpPanel>();
                    if (m_UIStoreHouseEatExpPanel == null)
                    {
                        GameObject.Destroy(go);
                        return;
                    }
                    // Reparented under the item panel's center anchor; local scale is reset
                    // because reparenting keeps the world scale.
                    m_UIStoreHouseEatExpPanel.transform.parent = CSUIItemPanel.instance.m_CenterAnchor;
                    m_UIStoreHouseEatExpPanel.transform.localScale = Vector3.one;
                }
            }
            m_UIStoreHouseEatExpPanel.UsingItem = m_itemInfo;
            m_UIStoreHouseEatExpPanel.Show();

        }
        else if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Blueprint)
        {
            CSTutorialManager.Instance.Click();
            // Blueprint items open the maker for the equipment the blueprint builds, found in the
            // inventory; nothing opens when it isn't there.
            CSDatabase.InventoryInfo invenInfo = CSDatabase.instance.GetInventoryInfoById(m_itemInfo.m_BlueprintEquip.m_id);
            if (invenInfo != null)
            {
                CSMakerFragment.Show(invenInfo, null);
            }
        }
        else if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Day
            || m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Week
            || m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Month)
        {
            // VIP items always send an amount of 1, whatever amount was passed in.
            CSMessageWaitServer.s_instance.SetVisible(true);

            Hashtable pseudo = null;

            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                // Days to add: the item's effect value for a day pass, 7 for a week and 30 for a
                // month, added to the current Month value.
                int PlusMonth = 0;

                if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Day)
                {
                    PlusMonth = m_itemInfo.m_effectValue;
                }
                else if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Week)
                {
                    PlusMonth = 7;
                }
                else if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Month)
                {
                    PlusMonth = 30;
                }
                pseudo = new Hashtable();
                pseudo.Add("res", 0);
                pseudo.Add("id", m_itemInfo.m_id);
                pseudo.Add("amount", 1);
                pseudo.Add("vip", 1);
                pseudo.Add("vip_times", CSDataCenter.s_instance.Month + PlusMonth);
                // Sent in milliseconds; the response handler divides tp_time by 1000 when it
                // stores it.
                pseudo.Add("tp_time", CSDataCenter.s_instance.GetNowTime() * 1000L);
            }

            UseItemC2S.Send(m_itemInfo.m_id, 1, string.Empty, pseudo);
        }
    }

    public void OnSellClick()
    {
        // Acts as a toggle: a second click closes the sell panel instead of reopening it.
        if (CSUISellItemPanel.isShow)
        {
            CSUISellItemPanel.Hide();
        }
        else
        {
            // The fragment is checked first, matching the precedence used in Use.
            if (m_fragmentInfo != null)
            {
                CSUISellItemPanel.Show(m_fragmentInfo);
            }
            else if (m_itemInfo != null)
            {
                CSUISellItemPanel.Show(m_itemInfo);
            }
        }
    }

    /// <summary>
    /// Lets other panels send a use request with a role id through this panel's response handling
    /// and wait indicator.
    /// </summary>
    public void UseItem(string ItemId, int ItemAmount, string RolrID, Hashtable pseudo)
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        UseItemC2S.Send(ItemId, ItemAmount, RolrID, pseudo);
    }

    /// <summary>
    /// Called with true after a full success and with false on missing keys or errors; not called
    /// when the handler returns early for the maker or for an unknown item or non-positive amount.
    /// </summary>
    public static System.Action<bool> s_UseItemCallback;
    void UseItemResponse(int error, Hashtable parameter)
    {
        // While the maker panel is open, the response is ignored here, including the wait
        // indicator and callback.
        if (CSMakerFragment.s_instance != null) return;
        CSMessageWaitServer.s_instance.SetVisible(false);
        switch (error)
        {
            case 0:
                if (!parameter.Contains("id")
                    || !parameter.Contains("amount"))
                {
                    if (s_UseItemCallback != null) s_UseItemCallback(false);
                    return;
                }

                // Marks the stockroom visit as having an action so OnDestroy doesn't also log it
                // as idle.
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Stockroom, 1);
                m_HaveAction = true;
                string id = parameter["id"].ToString();
                int amount = int.Parse(parameter["amount"].ToString());

                CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(id);
                if (itemInfo == null || amount <= 0) return;

                // Local stock is reduced by the amount the server reports, not by the amount
                // requested.
                itemInfo.Amount -= amount;

                // Total effect of the stack; for example, effect value 50 used twice gives 100.
                int itemEffectValue = itemInfo.m_effectValue * amount;
                if (itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Exp1)
                {
                    int now = CSDataCenter.m_PKHallRoad.LV;
                    int nowLv = now;
                    int nowExp = CSDataCenter.m_PKHallRoad.Exp + itemEffectValue;
                    int maxExp = CSDatabase.instance.GetHallroadExp(now);

                    // Rolls exp over level thresholds; at level 5 with 80 exp plus 100 and a 150
                    // threshold, the level becomes 6 with 30 exp left, then stops if level 6 needs
                    // 200. Exp exactly equal to the threshold does not level up.
                    while (nowExp > maxExp)
                    {
                        now++;
                        nowExp -= maxExp;
                        maxExp = CSDatabase.instance.GetHallroadExp(now);
                    }

                    CSDataCenter.m_PKHallRoad.LV = now;
                    int tempLv = now;
                    CSDataCenter.m_PKHallRoad.Exp = nowExp;

                    if (CSInterfaceBasicInfo.s_instance != null)
                    {
                        CSUIJumpOutNumberPanel.Show(itemEffectValue,
                            CSInterfaceBasicInfo.s_instance.m_HallroaInfoNoLv.transform,
                            CSInterfaceBasicInfo.s_instance.Lab_Hallroad_1.transform.parent.localPosition);

                        CSInterfaceBasicInfo.s_instance.UpdateLV();
                    }

                    // Level-up display uses the AP from before the server value is applied, then
                    // the tutorial unlock queue runs when the message closes.
                    if (nowLv < tempLv)
                    {
                        int tempAP = CSDataCenter.m_PKHallRoad.AP;
                        if (parameter.Contains("ap")) CSDataCenter.m_PKHallRoad.AP = int.Parse(parameter["ap"].ToString());
                        CSMessageLevelUp.s_instance.OnMessageDisplay(tempAP, nowLv, tempLv, delegate ()
                        {
                            CSTutorialUnlock.s_DoWaitList();
                        });
                    }

                }
                else if (itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Activity)
                { 
                    CSDataCenter.m_PKHallRoad.AP += itemEffectValue;
                    if (CSInterfaceBasicInfo.s_instance != null)
                    {
                        CSUIJumpOutNumberPanel.Show(itemEffectValue,
                            CSInterfaceBasicInfo.s_instance.m_BasicAll.transform,
                            CSInterfaceBasicInfo.s_instance.Lab_AP.transform.parent.localPosition);

                        CSInterfaceBasicInfo.s_instance.UpdateAP();
                    }

                }
                else if (itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Gold2)
                {
                    CSDataCenter.m_PKHallRoad.Coin_Virtual += itemEffectValue;
                    if (CSTalkingData.s_instance != null && itemEffectValue > 0)
                    {
                        CSTalkingData.s_instance.OnReward("UseItem", itemEffectValue);
                    }
                    if (CSInterfaceBasicInfo.s_instance != null)
                    {
                        CSUIJumpOutNumberPanel.ShowVirtualCoin(itemEffectValue);
                    }
                }

                // Server values, when present, overwrite the locally computed exp, level and AP,
                // so the server's numbers win.
                if (parameter.Contains("player_exp")) CSDataCenter.m_PKHallRoad.Exp = int.Parse(parameter["player_exp"].ToString());
                if (parameter.Contains("player_lv")) CSDataCenter.m_PKHallRoad.LV = int.Parse(parameter["player_lv"].ToString());
                if (CSInterfaceBasicInfo.s_instance != null) CSInterfaceBasicInfo.s_instance.UpdateLV();
                if (parameter.Contains("ap")) CSDataCenter.m_PKHallRoad.AP = int.Parse(parameter["ap"].ToString());
                // AP and training timestamps arrive in milliseconds and are stored in seconds.
                if (parameter.Contains("ap_time")) CSDataCenter.m_PKHallRoad.APLastAddTime = long.Parse(parameter["ap_time"].ToString()) / 1000;

                // A role's level and exp are updated only when all three role keys are present and
                // the role is known.
                if (parameter.Contains("role_id") && parameter.Contains("role_lv") && parameter.Contains("role_exp"))
                {
                    PacketRoleInfo role = CSDataCenter.s_instance.GetRoleById(parameter["role_id"].ToString());
                    if (role != null)
                    {
                        role.LV = int.Parse(parameter["role_lv"].ToString());
                        role.Exp = int.Parse(parameter["role_exp"].ToString());
                    }
                }
                if (parameter.ContainsKey("coin"))
                {
                    int iCoin = 0;
                    // Coin entries are positional: index 0 general, 1 virtual, 2 PVP; any further
                    // entries are ignored.
                    foreach (var vcoin in (ArrayList)parameter["coin"])
                    {
                        switch (iCoin)
                        {
                            case 0:
                                CSDataCenter.m_PKHallRoad.Coin_General = int.Parse(vcoin.ToString());
                                break;
                            case 1:
                                CSDataCenter.m_PKHallRoad.Coin_Virtual = int.Parse(vcoin.ToString());
                                break;
                            case 2:
                                CSDataCenter.m_PKHallRoad.Coin_PVP = int.Parse(vcoin.ToString());
                                break;
                        }
                        ++iCoin;
                    }
                }
                if (parameter.Contains("tp"))
                {
                    int tp = int.Parse(parameter["tp"].ToString());
                    // The shown gain is the new total minus the stored amount, so the store must
                    // happen after this difference is taken.
                    int addvalue = tp - CSDataCenter.m_PKHallRoad.PT_Amount;
                    string Message = Localization.Get("AddTraining");
                    Message = Message.Replace("##", addvalue.ToString());
                    CSMessageDisplay.s_instance.OnMessageDisplay(Message, 1.0f);
                    CSDataCenter.m_PKHallRoad.PT_Amount = tp;
                }

                if (parameter.Contains("tp_time")) CSDataCenter.m_PKHallRoad.PT_Time = long.Parse(parameter["tp_time"].ToString()) / 1000;

                if (parameter.Contains("vip_time"))
                {
                    var TimeRemain = 0;
                    int.TryParse(parameter["vip_time"].ToString(), out TimeRemain);
                    // Only a positive remaining VIP time is stored and announced; a value that
                    // fails to parse stays 0 and is ignored.
                    if (TimeRemain > 0)
                    {
                        CSDataCenter.s_instance.Month = TimeRemain;

                        string Message = Localization.Get("IAP_MonthSuccess");
                        Message = Message.Replace("##", CSMessage.s_Color + TimeRemain.ToString() + "[-]");

                        CSMessageClick.s_instance.OnMessageDisplay(Message, null);
                    }
                }

                List<CSRespondData.Reward> rewards = new List<CSRespondData.Reward>();
                if (parameter.ContainsKey("reward"))
                {
                    // Each plain reward entry is a list of id then amount, with no original item.
                    foreach (ArrayList ss in parameter["reward"] as ArrayList)
                    {
                        CSRespondData.Reward reward = new CSRespondData.Reward();
                        rewards.Add(reward);
                        reward.id = ss[0].ToString();
                        reward.amount = int.Parse(ss[1].ToString());
                        reward.original_id = string.Empty;
                        reward.original_amount = 0;
                    }
                }

                if (parameter.ContainsKey("change_reward"))
                {
                    // A changed reward replaces the plain reward whose id matches original_id;
                    // without a match it is appended as a new entry.
                    foreach (Hashtable ss in parameter["change_reward"] as ArrayList)
                    {
                        CSRespondData.Reward reward = new CSRespondData.Reward();
                        bool existe = false;
                        if (ss.ContainsKey("original_id"))
                        {
                            for (int i = 0; i < rewards.Count; i++)
                            {
                                if (rewards[i].id == ss["original_id"].ToString())
                                {
                                    reward = rewards[i];
                                    existe = true;
                                    break;
                                }
                            }
                        }
                        if (!existe)
                        {
                            rewards.Add(reward);
                        }
                        reward.id = ss["id"].ToString();
                        reward.amount = int.Parse(ss["amount"].ToString());
                        reward.original_id = ss["original_id"].ToString();
                        reward.original_amount = int.Parse(ss["original_amount"].ToString());
                    }
                }

                // All collected rewards are shown together in one item popup.
                if (rewards.Count > 0)
                {
                    ArrayList ar = new ArrayList();
                    for (int i = 0; i < rewards.Count; i++)
                    {
                        CSDatabase.RewardInfo reward = CSDatabase.NewRewardInfo(rewards[i]);
                        ar.Add(reward);
                    }
                    CSMessageItemClick.s_instance.ShowItemPanel(ar, null, 150);
                }

                if (s_UseItemCallback != null) s_UseItemCallback(true);
                // Refreshes the panel's current item rather than the one from the response; a
                // stack now at zero slides the panel away.
                RefreshItemInfo(m_itemInfo);

                return;
            // These codes have their own localized messages, looked up by "UseItem_" plus the
            // code.
            case 1002:
            case 1003:
            case 1015:
            case 1022:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("UseItem_" + error.ToString()), 3.0f);
                break;
            default:
                // Any other code shows a fixed message with the raw error number in brackets.
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3.0f);
                break;
        }
        if (s_UseItemCallback != null) s_UseItemCallback(false);
    }

    public void OnShowWhereClick()
    {
        // After a refresh only one of the two infos is set, so exactly one of the SetData calls
        // runs.
        this.m_FragmentFromWhereManager.gameObject.SetActive(true);
        if (m_fragmentInfo != null)
            m_FragmentFromWhereManager.SetData(m_fragmentInfo.m_id);
        if (m_itemInfo != null)
            m_FragmentFromWhereManager.SetData(m_itemInfo.m_id);
        // Scroll view is reset so each new list starts at the top.
        m_FragmentFromWhereManager.m_ScrollView.ResetPosition();
    }

    public void OnHideWhereClick()
    {
        this.m_FragmentFromWhereManager.gameObject.SetActive(false);
    }
}
