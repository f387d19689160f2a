/*
 * Runs the store screen for the store type held in the static s_StoreType, which every method here
 * reads. Start calls Init, which switches on the panel for that type and shows the next refresh
 * time. Init then lays out cached store data at once, or requests it from the data center with
 * GetStoreResult as the callback. Item clicks open the CSInterfaceStoreInfo popup. A refresh goes
 * through a confirmation, then a currency check in Refresh_OK, then a data-center request whose
 * callback updates the coins and rebuilds the list. m_CostData is set by SetRefreshButton and
 * Click_Refresh and read by Refresh_OK.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Core;



public class CSInterfaceStore : MonoBehaviour
{
    public static CSInterfaceStore s_instance;
    /// <summary>
    /// Also read by the info popup, which picks currency icons and balance checks from it.
    /// </summary>
    public static StoreType s_StoreType;

    public UIPanel m_Panel;

    public UILabel m_CoinValue_PVP;
    public UILabel m_CoinValue_General;
    public UILabel m_CoinValue_Virtual;
    public UILabel m_CoinValue_Elite;

    /// <summary>
    /// Spawned store item GameObjects; Clear destroys them before each rebuild.
    /// </summary>
    private ArrayList m_ItemArray = new ArrayList();

    public GameObject m_ItemPrefab;
    public UIScrollView m_ItemScrollView;

    public UISprite m_LeftButton;
    public UISprite m_RightButton;

    public GameObject m_RefreshButton;

    public CSInterfaceStoreInfo m_InfoScript;

    public GameObject m_Object_PVP;
    public GameObject m_Object_Normal;
    public GameObject m_Object_Elite;

    public UILabel m_Time;

    /// <summary>
    /// Set to 1 by the info popup after a normal-store purchase and passed with the store
    /// interaction data when the screen closes.
    /// </summary>
    public int m_IsUse;

    private void Awake()
    {
        s_instance = this;
    }

    private void OnDestroy()
    {
        s_instance = null;
    }
	
	// Use this for initialization
	void Start () 
    {
        m_InfoScript.gameObject.SetActive(false);
		if (CSTutorialManager.Instance.IsInTutorial())
		{
			CSTutorialManager.Instance.DoTutorial(null);
		}

        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);

        Init();
        UpdateCoin();
	}

    public void UpdateCoin()
    {
        // Only the labels of the current store type are refreshed; labels on the hidden panels
        // keep their previous text.
        if (s_StoreType == StoreType.Normal)
        {
            m_CoinValue_General.text = CSDataCenter.m_PKHallRoad.Coin_General.ToString();
            m_CoinValue_Virtual.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();

        }
        else if (s_StoreType == StoreType.PVP)
        {
            m_CoinValue_PVP.text = CSDataCenter.m_PKHallRoad.Coin_PVP.ToString();

        }
        else if (s_StoreType == StoreType.Elite)
        {
            m_CoinValue_Elite.text = CSDataCenter.m_PKHallRoad.Coin_Elite.ToString();
        }
    }

    private void Show(ArrayList AllItmeData)
    {
        // Clears before the null check, so a null result still empties the list.
        Clear();

        if (AllItmeData == null)
        {
            return;
        }

        foreach (CSStoreData Data in AllItmeData)
        {
            GameObject Item;

            // Items fill two rows column by column. Index 5 gives column 2 and row 1, which places
            // it at (500, -220).
            int CountLine = m_ItemArray.Count / 2;
            int CountRow = m_ItemArray.Count % 2;


            Item = GameObject.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            Item.transform.parent = m_ItemScrollView.transform;
            Item.transform.localScale = Vector3.one;
            Item.transform.localPosition = new Vector3(250 * CountLine, -220 * CountRow, 0);
            m_ItemArray.Add(Item);

            Item.gameObject.GetComponentInChildren<CSInterfaceStoreItem>().SetData(this, Data);
        }

        m_ItemScrollView.ResetPosition();
        
        // The paging arrows appear only when there are more than six items, that is, more than
        // three full columns.
        if (AllItmeData.Count <= 6)
        {
            m_LeftButton.gameObject.SetActive(false);
            m_RightButton.gameObject.SetActive(false);
        }
        else
        {
            m_LeftButton.gameObject.SetActive(true);
            m_RightButton.gameObject.SetActive(true);
        }
    }

    private void Clear()
    {
        if (m_ItemArray == null)
        {
            return;
        }

        foreach (GameObject Item in m_ItemArray)
        {
            Destroy(Item);
        }

        m_ItemArray.Clear();
    }

	public void Init() 
    {
        // Closes any open item popup at once, skipping its panel animation.
        m_InfoScript.CloseFinish();

        CSDatabase.EventTimeInfo EventInfo = null;

        if (s_StoreType == StoreType.Normal)
        {
            m_Object_Normal.SetActive(true);
            m_Object_PVP.SetActive(false);
            m_Object_Elite.SetActive(false);
            // Each branch switches on exactly one currency panel and looks up the next refresh
            // event for the store type.
            EventInfo = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.Normal_Market_Refresh);
        }
        else if (s_StoreType == StoreType.PVP)
        {
            m_Object_Normal.SetActive(false);
            m_Object_PVP.SetActive(true);
            m_Object_Elite.SetActive(false);
            EventInfo = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.PVP_Market_Refresh);
        }
        else if (s_StoreType == StoreType.Elite)
        {
            m_Object_Normal.SetActive(false);
            m_Object_PVP.SetActive(false);
            m_Object_Elite.SetActive(true);
            EventInfo = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.PVP_Market_Refresh);
        }

        // The note text joins a fixed prefix with a localization key built from the event's time
        // string. With no event, the label keeps its old text.
        if (EventInfo != null)
        {
            m_Time.text = Localization.Get("Store_Note") + " " + Localization.Get("Store_Note_" + EventInfo.m_TimeString);
        }

        // A null result leaves both the list and the refresh button untouched. An empty list
        // triggers a server request, whose callback rereads the cache through GetStoreResult.
        ArrayList Data = CSDataCenter.s_instance.GetStoreDataByType(s_StoreType);

        if (Data != null)
        {
            if (Data.Count > 0)
            {
                GetStoreResult();
            }
            else
            {
                CSDataCenter.s_instance.GetStoreItemFromServer(s_StoreType, GetStoreResult);
            }

            SetRefreshButton();
        }
	}

    /// <summary>
    /// Rereads the cache instead of taking a parameter, so the same method works as a direct call,
    /// a fetch callback and part of the refresh callback.
    /// </summary>
    public void GetStoreResult()
    {
        ArrayList Result = CSDataCenter.s_instance.GetStoreDataByType(s_StoreType);
        Show(Result);
    }

    /// <summary>
    /// The buy callback is passed through to the popup, which calls it after a successful purchase.
    /// </summary>
    public void ClickItem(CSStoreData Data, System.Action BuyCallback)
    {
        m_InfoScript.Show(this, Data, BuyCallback);
    }

    public void Click_Close()
    {
        // Only the normal store reports the interaction, carrying m_IsUse to show whether
        // something was bought.
        if (s_StoreType == StoreType.Normal)
        {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Store, m_IsUse, CSRoleInteractiveLoc.Null);
        }

        CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);

        // Plays the panel's closing effect with CloseFinish as its completion callback.
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
    }

    public void CloseFinish()
    {
    	// Unity defers Destroy to the end of the frame, so gameObject is still valid for the
    	// child-list call that follows.
    	Destroy(gameObject);
        CSUIsManager.s_SetChildList(gameObject, false);
        Resources.UnloadUnusedAssets();
    }

    public void Click_Refresh()
    {
        // During the tutorial, the button only advances the tutorial and never refreshes.
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
			CSTutorialManager.Instance.DoTutorial(null);
            return;
        }

        CSDatabase.CostType CostType;
        string Message;

        if (s_StoreType == StoreType.Normal)
        {
            CostType = CSDatabase.CostType.StoreRefresh_Normal;
            Message = Localization.Get("RefresStore");
        }
        else if (s_StoreType == StoreType.PVP)
        {
            CostType = CSDatabase.CostType.StoreRefresh_PVP;
            Message = Localization.Get("RefresStorePVP");
        }
        else
        {
            CostType = CSDatabase.CostType.StoreRefresh_Elite;
            Message = Localization.Get("RefresStoreElite");
        }

        CSDatabase.CSCost Data = CSDatabase.instance.GetCost(CostType);

        // Without a cost entry the button does nothing. A null cost row means no paid refresh
        // remains, and the player is told the limit is reached.
        if ( Data != null)
        {
            m_CostData = CSDatabase.instance.GetCostData(CostType, true);

            if (m_CostData == null)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3);
                return;
            }

            // Order matters. The first Replace fills the price while only one "##" exists; the
            // appended note brings its own "##", which the second Replace fills with the times
            // value. Appending first would put the price in both places.
            Message = Message.Replace("##", CSMessage.s_Color + m_CostData.m_Cost.ToString() + "[-]");
            Message += "\n(" + Localization.Get("Mes_RefreshTimes") + ")";
            Message = Message.Replace("##", CSMessage.s_Color + Data.m_Times.ToString() + "[-]");

            // Refresh_OK runs only if the player confirms the dialog.
            CSMessageChoose.s_instance.OnMessageDisplay(Message, Refresh_OK, null, true, 140, string.Empty, string.Empty);
        }
    }

    private void Refresh_OK()
    {
        if (m_CostData == null)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3);
            return;
        }

        if (s_StoreType == StoreType.Normal)
        {
            // Normal refreshes are paid in virtual currency. A shortfall opens the purchase
            // prompt, whose success only updates the coin labels, so the player has to confirm the
            // refresh again.
            if (CSDataCenter.m_PKHallRoad.Coin_Virtual - m_CostData.m_Cost < 0)
            {
                CSUIsManager.s_Load_Ask_IAP(PurchaseSucceeded);
                return;
            }
        }
        else if (s_StoreType == StoreType.PVP)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_PVP - m_CostData.m_Cost < 0)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough PVP Money"), 3);
                return;
            }
        }
        else if (s_StoreType == StoreType.Elite)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_Elite - m_CostData.m_Cost < 0)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Elite Money"), 3);
                return;
            }
        }

        // This method changes no coin values itself. RefreshStoreResult redraws the coin labels
        // and the item list from the data center.
        CSDataCenter.s_instance.RefreshStore(s_StoreType, RefreshStoreResult);
    }

    /// <summary>
    /// Called after an in-app purchase so the new virtual balance shows.
    /// </summary>
    private void PurchaseSucceeded()
    {
        UpdateCoin();
    }

    public void RefreshStoreResult()
    {
        UpdateCoin();
        GetStoreResult();
    }

    private CSDatabase.CSCostData m_CostData;

    public void SetRefreshButton()
    {
        // Same type-to-cost mapping as Click_Refresh.
        CSDatabase.CostType CostType = s_StoreType == StoreType.Normal ? CSDatabase.CostType.StoreRefresh_Normal :
                                      (s_StoreType == StoreType.PVP ? CSDatabase.CostType.StoreRefresh_PVP : CSDatabase.CostType.StoreRefresh_Elite);
        
        if (CSDatabase.instance.GetCost(CostType) != null)
        {
            m_CostData = CSDatabase.instance.GetCostData(CostType, true);

            // The button shows only when the next refresh has a positive price. A missing cost
            // entry, no remaining refresh or a zero price hides it.
            if (m_CostData != null && m_CostData.m_Cost > 0)
            {
                m_RefreshButton.SetActive(true);
                return;
            }
        }

        m_RefreshButton.SetActive(false);
    }
}
