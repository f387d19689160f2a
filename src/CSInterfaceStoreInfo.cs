/*
 * Runs the purchase popup for one store item. Show fills in the name, description, cost and owned
 * amount, plus the currency that matches CSInterfaceStore.s_StoreType and the item's cost type. It
 * also shows any equipment stats or level requirement, and moves the layout aside when a try-on
 * preview applies. Click_Buy checks the local balance, shows a wait overlay and sends the purchase
 * request. The reply arrives in StoreShoppingResult through the event subscribed in OnEnable; it
 * closes the popup, marks the item sold out, deducts the cost locally, records the item and calls
 * back to the store. The popup is reused by deactivating it, not destroying it.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Core;


public class CSInterfaceStoreInfo : MonoBehaviour
{
    public UIPanel m_Panel;

    public UILabel m_ItemName;
    public UILabel m_RoleLimit;
    public UILabel m_OwnAmount;
    public UILabel m_Description;
    public UILabel m_Cost;
    public UILabel m_Buy;
    public UISprite m_CoinIcon;

    private CSItemObject m_ItemObject;

    public UISprite m_OwnerCoinIcon;
    public UILabel m_OwnerCoinValue;

    private CSInterfaceStore m_InterfaceStore;

    private CSStoreData m_Data;

    [SerializeField]
    private GameObject m_InfoObject;

    [SerializeField]
    private GameObject m_ButtonClose;

    [SerializeField]
    private GameObject m_ItemPrefab;

    [SerializeField]
    private GameObject m_ItemObjectAttach;

    [SerializeField]
    private CSTryWearing m_TryWearing;

    [SerializeField]
    private GameObject m_AttributeValue;

    [SerializeField]
    private CSUIAttributeValueItem[] m_AttributeValueItem;

    private System.Action m_BuyCallback;

    /// <summary>
    /// Color prefixes taken in Awake from the label colors set in the editor. The labels are then
    /// set to white, so the prefix alone decides the color that shows.
    /// </summary>
    private string m_Color_ItemName;
    private string m_Color_Description;

    private void Awake()
    {
        m_Color_ItemName = CSColor.GetBBCode(m_ItemName.color);
        m_ItemName.color = Color.white;
        m_Color_Description = CSColor.GetBBCode(m_Description.color);
        m_Description.color = Color.white;
    }

    private void OnEnable()
    {
        // Subscribed only while active, and CloseFinish deactivates the popup, so a reply that
        // arrives after it is hidden is not handled here.
        StoreShoppingS2C.onRespond += StoreShoppingResult;
    }

    private void OnDisable()
    {
        StoreShoppingS2C.onRespond -= StoreShoppingResult;
    }

    public void Show(CSInterfaceStore InterfaceStore, CSStoreData Data, System.Action BuyCallback)
    {
        gameObject.SetActive(true);
        m_AttributeValue.SetActive(false);

        m_InterfaceStore = InterfaceStore;
        m_Data = Data;

        m_BuyCallback = BuyCallback;

        // Creates or reuses the item preview under m_ItemObjectAttach; the returned reference
        // replaces the stored one for the next Show.
        m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject, m_ItemPrefab, m_ItemObjectAttach, false);

        // The returned base info drives the name, description, owned amount and equipment lookups
        // below.
        CSDatabase.BaseInfo Info = m_ItemObject.SetData(m_Data.m_ItemID, m_Data.m_ItemAmount, null, null, false, false, true);

        // When a try-on preview applies, info and preview sit side by side at x = -215 and x =
        // 215, and the close button moves out to x = 415. Otherwise the info is centered and the
        // close button sits at x = 205.
        if (m_TryWearing.TestShow(Info, false))
        {
            m_InfoObject.transform.localPosition = new Vector3(-215, 0, 0);
            m_TryWearing.transform.localPosition = new Vector3(215, 0, 0);
            m_TryWearing.gameObject.SetActive(true);
            m_ButtonClose.transform.localPosition = new Vector3(415, 250, 0);
        }
        else
        {
            m_InfoObject.transform.localPosition = Vector3.zero;
            m_TryWearing.gameObject.SetActive(false);
            m_ButtonClose.transform.localPosition = new Vector3(205, 250, 0);
        }

        m_ItemName.text = m_Color_ItemName + Info.m_name;
        m_Description.text = m_Color_Description + Info.m_description;

        if (CSInterfaceStore.s_StoreType == StoreType.Normal)
        {
            // In the normal store, cost type 0 shows general coins and any other value shows
            // virtual currency. Click_Buy checks virtual only for 1, and StoreShoppingResult
            // deducts only for 0 or 1.
            if (m_Data.m_CostType == 0)
            {
                m_CoinIcon.spriteName = "UI_Icon_Coin";
                m_OwnerCoinIcon.spriteName = "UI_Icon_Coin";
                m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_General.ToString();
            }
            else
            {
                m_CoinIcon.spriteName = "UI_Icon_Cash";
                m_OwnerCoinIcon.spriteName = "UI_Icon_Cash";
                m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
            }
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.PVP)
        {
            m_CoinIcon.spriteName = "UI_Icon_PVPC";
            m_OwnerCoinIcon.spriteName = "UI_Icon_PVPC";
            m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_PVP.ToString();
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.Elite)
        {
            m_CoinIcon.spriteName = "UI_Icon_Elite";
            m_OwnerCoinIcon.spriteName = "UI_Icon_Elite";
            m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_Elite.ToString();
        }

        // Stays 0 unless the item is equipment or logistics with a positive equipped level, in
        // which case SetLevelLimit shows that level.
        int Level = 0;

        if (CSDatabase.instance.GetInventoryTypeById(Info.m_id) != CSDatabase.InventoryType.None)
        {
            CSDatabase.InventoryInfo EquipInfo = CSDatabase.instance.GetInventoryInfoById(Info.m_id);

            if (EquipInfo != null)
            {
                if (EquipInfo.m_equippedLevel > 0)
                {
                    Level = EquipInfo.m_equippedLevel;
                }

                // Stats appear only for equipment found in the inventory table; Show hid
                // m_AttributeValue at its start, so other items leave it off.
                m_AttributeValue.SetActive(true);
                CSPropertyValue Value = CSDatabase.instance.GetEquip_Init_PropertyValue(EquipInfo);
                CSUIAttributeValueItem.SetOneEquipIconData(m_AttributeValueItem, Value, Color.white);
            }
        }
        else if (CSDatabase.instance.GetLogisticsTypeById(Info.m_id) != CSDatabase.LogisticsType.None)
        {
            CSDatabase.LogisticsInfo LogisticsInfo = CSDatabase.instance.GetLogisticsInfoById(Info.m_id);

            if (LogisticsInfo != null && LogisticsInfo.m_equippedLevel > 0)
            {
                Level = LogisticsInfo.m_equippedLevel;
            }
        }

        SetLevelLimit(Level);

        string Description = Localization.Get("Store_BuyDescription");
        // The "##" receives the bundle amount in the highlight color, so an amount of 10 reads as
        // a highlighted 10.
        Description = Description.Replace("##", CSMessage.s_Color + m_Data.m_ItemAmount.ToString() + "[-]");
        m_Buy.text = "[FFFFFF]" + Description;

        string OwnDescription = Localization.Get("Store_OwnDescription");
        // The owned count is green inside the highlighted sentence, with a trailing space before
        // the tag closes.
        OwnDescription = OwnDescription.Replace("##", "[00FF00]" + Info.Amount.ToString() + " [-]");
        m_OwnAmount.text = CSMessage.s_Color + OwnDescription;

        m_Cost.text = m_Data.m_Cost.ToString();

        // Animates the panel open; Click_Close plays the reverse effect, ending in CloseFinish.
        CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
    }

    private void SetLevelLimit(int Value)
    {
        if (Value > 0)
        {
            m_RoleLimit.gameObject.SetActive(true);
            m_RoleLimit.text = Localization.Get("Boxer LV:") + Value.ToString();
        }
        else
        {
            m_RoleLimit.gameObject.SetActive(false);
        }
    }

    public void Click_Close()
    {
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
    }

    public void CloseFinish()
    {
        // Deactivating also fires OnDisable, which removes the reply subscription until the next
        // Show.
        gameObject.SetActive(false);

        m_TryWearing.ResetShow();
    }

    public void Click_Buy()
    {
        if (CSInterfaceStore.s_StoreType == StoreType.Normal)
        {
            // Only a virtual-currency shortfall opens the purchase prompt; other currencies just
            // show a message.
            if (m_Data.m_CostType == 1)
            {
                if (CSDataCenter.m_PKHallRoad.Coin_Virtual - m_Data.m_Cost < 0)
                {
                    CSUIsManager.s_Load_Ask_IAP(PurchaseSucceeded);
                    return;
                }
            }
            else if (CSDataCenter.m_PKHallRoad.Coin_General - m_Data.m_Cost < 0)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
                return;
            }
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.PVP)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_PVP - m_Data.m_Cost < 0)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough PVP Money"), 3);
                return;
            }
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.Elite)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_Elite - m_Data.m_Cost < 0)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Elite Money"), 3);
                return;
            }
        }

        // The overlay stays up until StoreShoppingResult hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable Query = null;

        // When offline, a query table with one extra entry is attached to the request; otherwise
        // the query stays null.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            Query = new Hashtable();
            Query.Add("res", "0");
        }

        StoreShoppingC2S.Send((int)CSInterfaceStore.s_StoreType, m_Data.m_ID, Query);
    }
    /// <summary>
    /// After an in-app purchase, only the balance label is updated, and only for virtual-cost
    /// items; buying still needs another click.
    /// </summary>
    private void PurchaseSucceeded()
    {
        if (CSInterfaceStore.s_StoreType == StoreType.Normal)
        {
            if (m_Data.m_CostType == 1)
            {
                m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
            }
        }
    }

    public void StoreShoppingResult(int Error, System.Collections.Generic.List<CSRespondData.Reward> Result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        // Errors map to localized messages keyed by code (error 3 reads "StoreShopping_3"), and
        // the popup stays open for another try.
        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StoreShopping_" + Error.ToString()), 3);
            return;
        }

        // On success the popup starts closing before the local state is updated.
        Click_Close();

        m_Data.m_IsSoldOut = true;

        if (CSInterfaceStore.s_StoreType == StoreType.Normal)
        {
            if (m_Data.m_CostType == 0)
            {
                // Balances are reduced locally by the item cost, so the labels match without a
                // fresh fetch.
                CSDataCenter.m_PKHallRoad.Coin_General -= m_Data.m_Cost;
            }
            else if (m_Data.m_CostType == 1)
            {
                // Virtual-currency purchases are also reported to the analytics instance when it
                // exists.
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnPurchase("StoreShopping", m_Data.m_Cost, 1);
                }

                CSDataCenter.m_PKHallRoad.Coin_Virtual -= m_Data.m_Cost;
            }

            // Marks a normal-store purchase so the store's Click_Close passes it on.
            m_InterfaceStore.m_IsUse = 1;
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.PVP)
        {
            CSDataCenter.m_PKHallRoad.Coin_PVP -= m_Data.m_Cost;
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.Elite)
        {
            CSDataCenter.m_PKHallRoad.Coin_Elite -= m_Data.m_Cost;
        }

        // Records the bought item id and amount in the database.
        CSDatabase.instance.SetItemData(m_Data.m_ItemID, m_Data.m_ItemAmount);

        m_InterfaceStore.UpdateCoin();

        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StoreBuyOK"), 3);

        // Invoked without a null check, so every caller of Show must pass a callback.
        m_BuyCallback();
    }
}
