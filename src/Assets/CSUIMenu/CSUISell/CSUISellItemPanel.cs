/*
 * Shows a panel for selling some quantity of one inventory item and handles the server's answer.
 * The static Show loads the panel through CSUIsManager when no instance exists and reuses it
 * otherwise; BringPanel then fills it through RefreshInfo and fades and slides it in. The plus,
 * minus and max buttons change m_NowCount and redraw the count and total. OnSellClick sends the
 * sale, and OnSellRespond, subscribed only while the object is enabled, reports errors or applies
 * the result. DropPanel slides the panel out and destroys the object, and OnDestroy clears
 * instance so the next Show loads it again.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class CSUISellItemPanel : MonoBehaviour
{
    [SerializeField] private UIPanel	m_panel;
	[SerializeField] private UISprite m_SellIcon;
	[SerializeField] private UISprite m_SellIcon2;
	[SerializeField] private Transform m_contents;
	[SerializeField] private Transform	m_ItemShowParent;
	[SerializeField] private UILabel	m_ItemName;
	[SerializeField] private UILabel m_ItemOwnCount;
	[SerializeField] private UILabel m_SingleSoldPrice;
	[SerializeField] private UILabel m_CurrentSoldCount;
	[SerializeField] private UILabel m_TotalSoldPrice;

	[SerializeField] private GameObject	m_itemListEntry;
    /// <summary>
    /// The preview entry is instantiated from m_itemListEntry on the first RefreshInfo and reused
    /// by later calls.
    /// </summary>
    private CSUIItemListEntry m_ItemEntry = null;
    
    /// <summary>
    /// The unit price chosen in RefreshInfo; it stays 0 for item types that match neither branch
    /// there.
    /// </summary>
    private int m_SingleSoldPriceValue = 0;
    /// <summary>
    /// The quantity to sell; RefreshInfo resets it to 1, and the buttons only move it within 1 and
    /// the item's Amount.
    /// </summary>
    private int m_NowCount = 0;
    private CSDatabase.BaseInfo m_SellItemInfo = null;

	public static CSUISellItemPanel instance { get; private set;}
	/// <summary>
	/// True whenever an instance exists, including the inactive one Awake leaves behind, not only
	/// while the panel is visible.
	/// </summary>
	public static bool isShow
	{
		get{ return instance != null; }
	}

	void Awake()
	{
		// Registers itself and starts hidden; BringPanel activates it when there is an item to
		// show.
		instance = this;
		gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		// Listens for sell replies only while active, so an inactive or destroyed panel gets no
		// callbacks.
		SellS2C.onRespond += OnSellRespond;
	}
	
	void OnDisable()
	{
		SellS2C.onRespond -= OnSellRespond;
	}

    void OnDestroy()
    {
        m_SellItemInfo = null;
        // The preview entry is destroyed here only when the application is not quitting.
        if (!CSGameApplication.isQuitting && null != m_ItemEntry)
        {
            Destroy(m_ItemEntry.gameObject);
            m_ItemEntry = null;
        }
		// Clears the static reference only if it still points at this object, so a later Show
		// loads a fresh panel.
		if (instance == this)
		{
			instance = null;
		}
	}
	
    private void RefreshInfo(CSDatabase.BaseInfo info)
    {
        m_SellItemInfo = info;
        // The entry is built once. If instantiation or the component lookup fails, the method
        // returns before filling any label, leaving m_SellItemInfo set but the counts unchanged.
        if (null == m_ItemEntry)
        {
            GameObject itemEntry = (GameObject)Instantiate(m_itemListEntry);
            if (itemEntry == null)
            {
                return;
            }
            m_ItemEntry = itemEntry.GetComponent<CSUIItemListEntry>();
            if (null == m_ItemEntry)
            {
                Destroy(itemEntry);
                return;
            }
            
            itemEntry.transform.parent = m_ItemShowParent.transform;
            itemEntry.transform.localPosition = new Vector3(0f, 0f);
            itemEntry.transform.localScale = Vector3.one;
            // Removing the collider keeps the preview entry from receiving NGUI touch events.
            Destroy (itemEntry.GetComponent<BoxCollider> ());
        }
        m_ItemEntry.Init(info, false);
        CSCommonFunctionScript.SetSprite(m_ItemEntry.m_itemObject.m_FragmentIndicator, "Jigsaw_icon");
        m_ItemName.text = info.m_name;
        string soldPrice = Localization.Get("Store_OwnDescription");
        // Replaces the ## placeholder in the localized text with the owned amount wrapped in NGUI
        // color tags.
        soldPrice = soldPrice.Replace("##", "[00FF00]"+info.Amount.ToString()+"[-]");
        m_ItemOwnCount.text = string.Format(CSMessage.s_Color+soldPrice);
        m_SingleSoldPrice.text = "0";
        m_SingleSoldPriceValue = 0;
        m_NowCount = 1;

        // These are exact type comparisons, so a subclass of either info type matches neither
        // branch and keeps a unit price of 0.
        if (info.GetType() == typeof(CSDatabase.FragmentInfo))
        {
            CSDatabase.FragmentInfo fragment = info as CSDatabase.FragmentInfo;
            if (fragment != null)
            {
                m_SingleSoldPriceValue = fragment.m_sellPrice;
            }
            m_SellIcon.spriteName = "UI_Icon_Coin";
            m_SellIcon2.spriteName = "UI_Icon_Coin";
        }
        else if (info.GetType() == typeof(CSDatabase.ItemInfo))
        {
            CSDatabase.ItemInfo item = info as CSDatabase.ItemInfo;
            if (item != null)
            {
                m_SingleSoldPriceValue = item.m_sellPrice;
                // Gold2 items sell for m_effectValue instead of m_sellPrice and show the cash
                // icon; OnSellRespond also credits them as virtual coin.
                if (item.m_effectCode == CSDatabase.ItemEffectCode.Gold2)
                {
                    m_SellIcon.spriteName = "UI_Icon_Cash";
                    m_SellIcon2.spriteName = "UI_Icon_Cash";
                    m_SingleSoldPriceValue = item.m_effectValue;
                }
                else
                {
                    m_SellIcon.spriteName = "UI_Icon_Coin";
                    m_SellIcon2.spriteName = "UI_Icon_Coin";
                }
            }
        }
        m_SingleSoldPrice.text = m_SingleSoldPriceValue.ToString();
        m_CurrentSoldCount.text = "[FF44AC]"+m_NowCount.ToString()+"[-]/[0096FF]"+info.Amount.ToString()+"[-]";
        // The total is count times unit price; for example, right after a refresh it is 1 × 30 =
        // 30.
        m_TotalSoldPrice.text = (m_NowCount * m_SingleSoldPriceValue).ToString();
    }

	private void BringPanel(CSDatabase.BaseInfo info)
	{
		gameObject.SetActive(true);

        RefreshInfo(info);

        // Alpha starts at 0 and the contents start 1000 units to the right, and both tween over
        // 0.5 s. Running tweens on the same targets are killed first, so reopening during a close
        // does not compete with the old tween.
        m_panel.alpha = 0;

        HOTween.Kill(m_panel);
        HOTween.To(m_panel,0.5f, new TweenParms()
            .Prop("alpha", 1f)
            .Ease (EaseType.Linear)
            .AutoKill(true));

        m_contents.transform.localPosition = new Vector3(1000f, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents,0.5f, new TweenParms()
            .Prop ("localPosition", new Vector3(0f, 0, 0))
            .Ease (EaseType.EaseInOutBack)
            .AutoKill(true));
	}

	/// <summary>
	/// The object is destroyed only when the slide-out finishes, so code running right after a
	/// DropPanel call can still use its fields.
	/// </summary>
	public void DropPanel()
	{
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms()
            .Prop("alpha", 0)
            .Ease(EaseType.Linear)
            .AutoKill(true));
        
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms()
            .Prop("localPosition", new Vector3(1000f, 0f, 0))
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(delegate() {
                Destroy(this.gameObject);
            })
            .AutoKill(true));
    }

    public static void Show(CSDatabase.BaseInfo info)
    {
		// On first use the panel prefab is loaded; the callback stores the component and brings
		// the panel in with the given item.
		if(instance == null)
		{
			CSUIsManager.s_LoadChildUI("InterfaceSellItemPanel", delegate( GameObject go ) 
			{
				go.transform.localScale = Vector3.one;
				instance = go.GetComponent<CSUISellItemPanel>();
				instance.BringPanel(info);
			});
		}
		else
		{
			instance.BringPanel(info);
		}
	}

    public void OnReduceClick()
    {
        // The count never goes below 1; for example, pressing minus at 1 does nothing.
        if (m_NowCount > 1)
        {
            --m_NowCount;
            m_CurrentSoldCount.text = "[FF44AC]" + m_NowCount.ToString() + "[-]/[0096FF]" + m_SellItemInfo.Amount.ToString() + "[-]";
            m_TotalSoldPrice.text = (m_NowCount * m_SingleSoldPriceValue).ToString();
        }
    }

    public void OnAddClick()
    {
        // Plus stops at Amount, while Max jumps straight there; for example, from 2 to 5 with
        // Amount 5, making the total 5 × the unit price.
        if (m_NowCount < m_SellItemInfo.Amount)
        {
            ++m_NowCount;
            m_CurrentSoldCount.text = "[FF44AC]" + m_NowCount.ToString() + "[-]/[0096FF]" + m_SellItemInfo.Amount.ToString() + "[-]";
            m_TotalSoldPrice.text = (m_NowCount * m_SingleSoldPriceValue).ToString();
        }
    }

    public void OnMaxClick()
    {
        if (m_NowCount < m_SellItemInfo.Amount)
        {
            m_NowCount = m_SellItemInfo.Amount;
            m_CurrentSoldCount.text = "[FF44AC]" + m_NowCount.ToString() + "[-]/[0096FF]" + m_SellItemInfo.Amount.ToString() + "[-]";
            m_TotalSoldPrice.text = (m_NowCount * m_SingleSoldPriceValue).ToString();
        }
    }

    public void OnSellClick()
    {
        // The wait indicator stays visible until OnSellRespond hides it.
        if (m_NowCount > 0)
        {
            CSMessageWaitServer.s_instance.SetVisible(true);

            Hashtable extraSellInfo = null;

            // Without a network connection, a table carrying res 0 and the computed coin total is
            // sent with the request; for example, 3 units at 30 give coin 90.
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                extraSellInfo = new Hashtable();
                extraSellInfo.Add("res", 0);
                extraSellInfo.Add("coin", m_SingleSoldPriceValue*m_NowCount);
            }

            SellC2S.Send(m_SellItemInfo.m_id, m_NowCount, extraSellInfo);
        }
    }

    public void OnCloseClick()
    {
        DropPanel();
    }

	public static void Hide()
	{
		if(instance != null)
		{
			instance.DropPanel();
		}
    }

    void OnSellRespond(int error, int gotcoin)
    {
		CSMessageWaitServer.s_instance.SetVisible(false);
	
		switch(error)
		{
		// Any unlisted error code shows a message containing the raw number for 3 seconds.
		default:
			CSMessageDisplay.s_instance.OnMessageDisplay(
					string.Format("錯誤代碼[{0}]", error), 3.0f);
			break;

		case (int)ErrorType.SoldNotEnough:
		case (int)ErrorType.SoldItemNotExist:
		case (int)ErrorType.SoldItemTypeError:
		case (int)ErrorType.SoldItemNotEquiped:
			// Known sell errors use the localization key "Sell_" followed by the numeric code.
			CSMessageDisplay.s_instance.OnMessageDisplay(
					Localization.Get("Sell_"+error),3.0f);
			break;
		case (int)ErrorType.NO_ERROR:
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Stockroom, 1, CSRoleInteractiveLoc.Null);
                if (null!=CSUIItemInfo.instance)
                {
                    CSUIItemInfo.instance.m_HaveAction = true;
                }
                DropPanel();

                // This still runs after DropPanel, because the object is destroyed only when the
                // slide-out tween completes.
                m_SellItemInfo.Amount -= m_NowCount;

                // Coin is credited only while the basic info interface exists; Gold2 items add to
                // virtual coin and all others to general coin.
                if (null != CSInterfaceBasicInfo.s_instance)
                {
                    CSDatabase.ItemInfo item = m_SellItemInfo as CSDatabase.ItemInfo;
                    if (null != item && item.m_effectCode == CSDatabase.ItemEffectCode.Gold2)
                    {
                        CSUIJumpOutNumberPanel.ShowVirtualCoin(gotcoin);
                        CSDataCenter.m_PKHallRoad.Coin_Virtual += gotcoin;

                        // Talking Data: virtual money gain via selling items
                        if (null != CSTalkingData.s_instance && (0 < gotcoin))
                        {
                            CSTalkingData.s_instance.OnReward("Sell", gotcoin);
                        }
                    }
                    else
                    {
                        CSUIJumpOutNumberPanel.ShowGeneralCoin(gotcoin);
                        CSDataCenter.m_PKHallRoad.Coin_General += gotcoin;
                    }
                }
				// Has the item list redraw the sold item by its id.
				CSUIItemList.instance.RefreshInfo(m_SellItemInfo.m_id);
                break;
		}
    }
}
