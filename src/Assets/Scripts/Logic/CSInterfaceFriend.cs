/*
 * Runs a friends screen with three tabs: friends, invite candidates and incoming requests. Each
 * tab is shown as a stack of pooled rows, one per CSFriendData. Every server action follows one
 * pattern: store the target in a field, show the wait overlay, then send a C2S message. When
 * offline, the message also gets a ready-made response Hashtable. The matching S2C callback hides
 * the overlay and either shows a localized message keyed by a prefix plus the error code, or
 * updates CSDataCenter and rebuilds the current tab through ReShow. Every tab switch goes through
 * ClickType, which clears all rows and optional widgets before the chosen tab shows what it needs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceFriend : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened screen
	/// while one exists.
	/// </summary>
	public static CSInterfaceFriend s_instance;
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private CSInterfaceFriend_Info m_InfoPanel;
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private UIScrollView m_ItemScrollView;

	public UILabel m_CenterLabel;
	public GameObject m_CenterButton;
	public UILabel m_CenterButtonLabel;

	public GameObject m_SearchObject;
	public UIInput m_SearchInput;

	public GameObject m_AllRefusedButton;

	public UILabel m_TodatGetLabel;
	public UILabel m_TodatGetValueLabel;
	public UILabel m_FriendValueLabel;

	/// <summary>
	/// Current tab. ReShow uses it, each row receives it, and it indexes m_TypeButten as value
	/// minus one, so the buttons must be ordered to match the FriendType values starting at 1.
	/// </summary>
	private FriendType m_NowType;
	[SerializeField]
	private UIButton[] m_TypeButten;

	[SerializeField]
	private GameObject m_RequestTypeNote;

	[SerializeField]
	private UIButton m_GetAllButton;
	[SerializeField]
	private UIButton m_GiveAllButton;

	/// <summary>
	/// Row scripts of the current tab in display order. Its Count also sets the vertical offset of
	/// the next row that is added.
	/// </summary>
	private ArrayList m_ItemArray = new ArrayList();
	/// <summary>
	/// Random invite candidates keyed by UID. They survive tab switches, so showing the Invite tab
	/// again can rebuild rows without a new request.
	/// </summary>
	private Dictionary<string, CSFriendData> m_RandomInviteData = new Dictionary<string, CSFriendData>();

	private CSItemPool m_ItemPool;

	/// <summary>
	/// Set whenever a non-Invite tab is shown and cleared when the random list request goes out. As
	/// a result, Invite → Friend → Invite refetches, while ReShow on the Invite tab reuses the
	/// cache.
	/// </summary>
	private bool m_ReGetRandomFriemd;

	void Awake()
	{
		s_instance = this;
	}

	void OnEnable()
	{
		// Handlers are attached only while enabled. A response that arrives while disabled is not
		// handled, and the pending target fields keep their values.
		RandomPlayerS2C.onRespond += GetFriendRandomDataOK;
		DeleteFriendS2C.onRespond += FriendDelOK;
		ResponsesAddFriendS2C.onRespond += RespondDoFriend;
		GiveFriendS2C.onRespond += FriendGiveApOK;
		AddFriendS2C.onRespond += FriendInviteOK;
		FindPlayerS2C.onRespond += FriendSearchOK;
		GetFriendInfoS2C.onRespond += FriendViewOK;
		ReceiveFriendS2C.onRespond += FriendGetApOK;
	}

	void OnDisable()
	{
		RandomPlayerS2C.onRespond -= GetFriendRandomDataOK;
		DeleteFriendS2C.onRespond -= FriendDelOK;
		ResponsesAddFriendS2C.onRespond -= RespondDoFriend;
		GiveFriendS2C.onRespond -= FriendGiveApOK;
		AddFriendS2C.onRespond -= FriendInviteOK;
		FindPlayerS2C.onRespond -= FriendSearchOK;
		GetFriendInfoS2C.onRespond -= FriendViewOK;
		ReceiveFriendS2C.onRespond -= FriendGetApOK;
	}

	void Start()
	{
		// The pool must exist before Clear, because ClearData empties it, and before ClickType
		// builds the first rows.
		m_ItemPool = gameObject.AddComponent<CSItemPool>();
		m_ItemPool.SetItemPrefab(m_ItemPrefab, true);
		m_InfoPanel.Init();
		UpdateGetApValue();
		Clear();
		ClickType(FriendType.Friend);
	}

	void UpdateGetApValue()
	{
		// Shows today's claimed count over the daily cap, for example "3/5".
		m_TodatGetValueLabel.text = CSDataCenter.s_instance.m_GetApVale.ToString()
			+ "/" + CSDataCenter.s_GetApMax.ToString();
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	void Clear()
	{
		m_CenterLabel.gameObject.SetActive(false);
		m_CenterButton.SetActive(false);
		m_SearchObject.SetActive(false);
		m_AllRefusedButton.SetActive(false);
		m_TodatGetLabel.gameObject.SetActive(false);
		m_TodatGetValueLabel.gameObject.SetActive(false);
		m_FriendValueLabel.gameObject.SetActive(false);

		m_GetAllButton.gameObject.SetActive(false);
		m_GiveAllButton.gameObject.SetActive(false);

		ClearData();
	}

	void ClearData()
	{
		m_ItemArray.Clear();
		m_ItemPool.Clear();
	}

	public void ClickClose()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);
		// Plays the panel's closing effect and passes CloseFinish as the callback to run when it
		// ends.
		CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
	}

	public void CloseFinish()
	{
		// Destroy takes effect at the end of the frame, so gameObject is still usable in the two
		// calls that follow.
		Destroy(gameObject);
		CSUIsManager.s_SetChildList(gameObject, false);
		Resources.UnloadUnusedAssets();
	}

	public void ReShow()
	{
		// Rebuilds the current tab from data center state after a successful server action. On the
		// Invite tab, the cached random list is reused unless the refetch flag is set.
		ClickType(m_NowType);
	}

	void ClickType(FriendType Type)
	{
		m_NowType = Type;
		// Leaving the Invite tab for any other tab marks the random list as stale.
		if (m_NowType != FriendType.Invite)
		{
			m_ReGetRandomFriemd = true;
		}
		if (m_NowType == FriendType.Request)
		{
			// Clearing the request note here, before m_RequestTypeNote reads it, hides the marker
			// as soon as the Request tab opens.
			CSDataCenter.s_instance.SetFriendNote_Request(false);
		}
		m_RequestTypeNote.SetActive(CSDataCenter.s_instance.m_FriendNote_Request);

		CSDataCenter.s_instance.SetFriendNote_Friend(false);
		m_FriendValueLabel.text = Localization.Get("Friend_Max")
			+ CSDataCenter.s_instance.GetFriendCount().ToString() + "/" +
				CSDataCenter.s_instance.GetFriendMaxValue().ToString();

		foreach (UIButton Butten in m_TypeButten)
		{
			Butten.enabled = true;
			Butten.state = UIButtonColor.State.Normal;
		}
		// During a tutorial, every tab button stays enabled and normal, including the current one.
		if (CSTutorialManager.Instance.IsInTutorial() == false)
		{
			m_TypeButten[(int)m_NowType - 1].enabled = false;
			m_TypeButten[(int)m_NowType - 1].state = UIButtonColor.State.Disabled;
		}

		// Clear hides every optional widget and all rows. Each Show method then turns on only what
		// its tab uses.
		Clear();
		if (m_NowType == FriendType.Friend)
		{
			ShowFriend();
			// Friend and Request reset scrolling at once. Invite resets it once its rows exist,
			// either in ShowInvite or when the random list arrives.
			m_ItemScrollView.ResetPosition();
		}
		else if (m_NowType == FriendType.Invite)
		{
			ShowInvite();
		}
		else if (m_NowType == FriendType.Request)
		{
			ShowRequest();
			m_ItemScrollView.ResetPosition();
		}
	}

	public void ClickFriend()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);
		ClickType(FriendType.Friend);
	}

	public void ClickRequest()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);
		ClickType(FriendType.Request);
	}

	public void ClickInvite()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);
		ClickType(FriendType.Invite);
	}

	public void ClickCenter()
	{
		// The center button always leads to the Invite tab, whether it reads "go invite" on an
		// empty list or "invite again" after a failed search.
		ClickInvite();
	}

	/// <summary>
	/// Orders CSFriendData by m_LoginTime, newest first. For x at 200 and y at 100 it returns -1,
	/// so x comes first. Any pair where either object is not a CSFriendData compares as equal.
	/// </summary>
	public class LoginTimeComparer : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			if (x is CSFriendData == false || y is CSFriendData == false)
			{
				return 0;
			}
			CSFriendData DataX = (CSFriendData)x;
			CSFriendData DataY = (CSFriendData)y;
			if (DataX.m_LoginTime < DataY.m_LoginTime) 
			{ 
				return 1; 
			}
			else if (DataX.m_LoginTime > DataY.m_LoginTime) 
			{ 
				return -1; 
			} 
			return 0;
		}
	} 

	/// <summary>
	/// Copies the dictionary values into a list and sorts them newest login first. ArrayList.Sort
	/// is not stable, so entries with equal login times can come out in any order.
	/// </summary>
	ArrayList SortLoginTime(Dictionary<string, CSFriendData> AllData)
	{
		ArrayList List = new ArrayList();
		foreach (KeyValuePair<string, CSFriendData> Item in AllData)
		{
			List.Add(Item.Value);
		}
		if (List.Count > 1)
		{
			List.Sort(new LoginTimeComparer());
		}
		return List;
	}

	/// <summary>
	/// Linear search over the current rows. It returns null when the UID has no row in the tab
	/// being shown.
	/// </summary>
	CSInterfaceFriendItem GetItemByUID(string UID)
	{
		foreach (CSInterfaceFriendItem Item in m_ItemArray)
		{
			if (Item.m_Data.m_UID == UID)
			{
				return Item;
			}
		}
		return null;
	}

	/// <summary>
	/// Takes a pooled row and stacks it 120 units below the previous one. For example, with two
	/// rows already present the new row goes to y = -240. The parent is set before scale and
	/// position so both are local to the scroll view.
	/// </summary>
	void NewItem(CSFriendData Data)
	{
		GameObject Item = m_ItemPool.GetFreeItem();
		Item.transform.parent = m_ItemScrollView.gameObject.transform;
		Item.transform.localScale = Vector3.one;
		Item.transform.localPosition = new Vector3(0f, -120 * m_ItemArray.Count, 0f);
        // The row script may sit on a child of the pooled object rather than on its root.
        CSInterfaceFriendItem ItemScript = Item.gameObject.GetComponentInChildren<CSInterfaceFriendItem>();
		ItemScript.SetData(this, Data, m_NowType);
		m_ItemArray.Add(ItemScript);
    }
	
	void AddItemData(ArrayList AllData)
	{
		foreach (CSFriendData Data in AllData)
		{
			NewItem(Data);
		}
	}

	void AddItemData(Dictionary<string, CSFriendData> AllData)
	{
		foreach (KeyValuePair<string, CSFriendData> Item in AllData)
		{
			NewItem(Item.Value);
		}
	}

	/// <summary>
	/// Hides the view and delete controls on every current row.
	/// </summary>
	public void ClcikRole()
	{
		foreach (CSInterfaceFriendItem Item in m_ItemArray)
		{
			Item.HideViewAndDel();
		}
	}

	/// <summary>
	/// Shows the friend counters and either an invite prompt, when there are no friends, or the
	/// sorted friend rows.
	/// </summary>
	public void ShowFriend()
	{
		m_FriendValueLabel.gameObject.SetActive(true);
		m_TodatGetLabel.gameObject.SetActive(true);
		m_TodatGetValueLabel.gameObject.SetActive(true);
		Dictionary<string, CSFriendData> AllData = CSDataCenter.s_instance.GetFriendData();
		if (AllData.Count == 0)
		{
			m_CenterLabel.gameObject.SetActive(true);
			m_CenterLabel.text = Localization.Get("Friend_InviteNullNote");
			m_CenterButton.gameObject.SetActive(true);
			m_CenterButtonLabel.text = Localization.Get("Friend_GoInvite");
		}
		else
		{
			// Three passes over the newest-first list put claimable friends first, then giftable
			// ones, then those with nothing to give. For example, A (CanGet, login 5), B (CanGive,
			// login 9) and C (CanGet, login 7) appear as C, A, B. A friend that is not CanGet and
			// whose give state is neither CanGive nor CanNotGive gets no row.
			ArrayList LoginList = SortLoginTime(AllData);
			ArrayList AllFriend = new ArrayList();
			foreach (CSFriendData Data in LoginList)
			{
				if (Data.m_GetState == CSFriendData.GetState.CanGet)
				{
					AllFriend.Add(Data);
				}
			}
			foreach (CSFriendData Data in LoginList)
			{
				if (Data.m_GetState != CSFriendData.GetState.CanGet &&
				    Data.m_GiveState == CSFriendData.GiveState.CanGive)
				{
					AllFriend.Add(Data);
				}
			}
			foreach (CSFriendData Data in LoginList)
			{
				if (Data.m_GetState != CSFriendData.GetState.CanGet &&
				    Data.m_GiveState == CSFriendData.GiveState.CanNotGive)
				{
					AllFriend.Add(Data);
				}
			}
			AddItemData(AllFriend);
		}
		// The bulk buttons are shown even when the list is empty. The Update calls then disable
		// them when no row qualifies.
		m_GetAllButton.gameObject.SetActive(true);
		UpdateGetAllButton();
		m_GiveAllButton.gameObject.SetActive(true);
		UpdateGiveAllButton();
	}

	/// <summary>
	/// Holds the delete target until FriendDelOK. A second delete sent before the first response
	/// overwrites it.
	/// </summary>
	CSFriendData m_FriendDel;
	public void DoDel(CSFriendData Data)
	{
		m_FriendDel = Data;
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable Respond = null;
		// Offline, a success response is built locally. When connected, Send is given null.
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			Respond = new Hashtable();
			Respond.Add("res", "0");
		}

		DeleteFriendC2S.Send(m_FriendDel.m_UID, Respond);
	}

	public void FriendDelOK(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("DeleteFriend_" + Error.ToString()));
		}
		else
		{
			CSDataCenter.s_instance.RemoveFriend(m_FriendDel.m_UID);
			ReShow();
		}
		m_FriendDel = null;
	}

	/// <summary>
	/// Builds an offline equip entry with the given id, level and quality each 1 or 2 (the integer
	/// Random.Range excludes its upper bound), six empty slots, and props "1" to "5" at zero.
	/// </summary>
	Hashtable NewEquip(string id)
	{
		Hashtable Equip = new Hashtable();
		Equip.Add("id", id);
		Equip.Add("lv", Random.Range(1, 3));
		Equip.Add("quality", Random.Range(1, 3));
		ArrayList Slot = new ArrayList();
		for (int i = 0; i < 6; i++ )
		{
			Slot.Add(string.Empty);
		}
		Equip.Add("slot", Slot);
		Hashtable Prop = new Hashtable();
		Prop.Add("1", 0);
		Prop.Add("2", 0);
		Prop.Add("3", 0);
		Prop.Add("4", 0);
		Prop.Add("5", 0);
		Equip.Add("prop", Prop);
		return Equip;
	}

	CSFriendData m_FriendView;
	CSInterfaceFriendItem m_FriendViewItem;
	/// <summary>
	/// Stores the friend and the row that asked, so FriendViewOK can fill the info panel and
	/// refresh that row's icon.
	/// </summary>
	public void DoView(CSFriendData Data, CSInterfaceFriendItem FriendItem)
	{
		m_FriendView = Data;
		m_FriendViewItem = FriendItem;
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable Respond = null;
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			Respond = new Hashtable();
			Respond.Add("res", "0");
			Respond.Add("rid", m_FriendView.m_RoleIcon);
			// The offline equip list uses the role's default parts in the order hair, bikini,
			// gloves, waist, shoes, accessory, which is the same order FriendViewOK reads them.
			CSDatabase.RoleInfo Role = CSDatabase.instance.GetRoleInfoById(
				Data.m_RoleIcon);
			ArrayList Equip = new ArrayList();
			Equip.Add(NewEquip(Role.m_defaultHair));
			Equip.Add(NewEquip(Role.m_defaultBikini));
			Equip.Add(NewEquip(Role.m_defaultGloves));
			Equip.Add(NewEquip(Role.m_defaultWaist));
			Equip.Add(NewEquip(Role.m_defaultShoes));
			Equip.Add(NewEquip(Role.m_defaultAccessory));
			Respond.Add("equip", Equip);
		}
		GetFriendInfoC2S.Send(0, m_FriendView.m_UID, Respond);
	}

	/// <summary>
	/// Copies one equip slot from the response. A null slot becomes an entry with an empty id and
	/// empty collections, so code reading the equip can iterate without null checks. Quality and
	/// level are then left as the constructor sets them.
	/// </summary>
	static CSFriendEquip ParseEquip(CSRespondData.FriendEquip EquipData)
	{
		CSFriendEquip Equip = new CSFriendEquip();
		if (EquipData != null)
		{
			Equip.m_ID = EquipData.id;

			Equip.m_Quality = EquipData.quality;
			Equip.m_Lv = EquipData.lv;

			Equip.m_Slot = EquipData.slot;

			Equip.m_Prop = EquipData.prop;
			Equip.m_BuffProp = EquipData.buffProperty;
			Equip.m_BuffSlot = EquipData.buffSlot;
		}
		else
		{
			Equip.m_ID = string.Empty;
			Equip.m_Slot = new List<string>();
			Equip.m_Prop = new Dictionary<string, float>();
			Equip.m_BuffSlot = new List<string>();
			Equip.m_BuffProp = new CSPropertyValue();
		}
		return Equip;
	}

	public void FriendViewOK(int Error, CSRespondData.FriendEquipData Data)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FriendView_" + Error.ToString()));
		}
		else
		{
			// Overwrites the role icon and replaces the equip list with exactly six entries in
			// fixed slot order, before the info panel and the requesting row read them.
			m_FriendView.m_RoleIcon = Data.roleIcon;
			m_FriendView.m_Equip.Clear();
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipHair));
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipBikini));
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipGloves));
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipWaist));
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipShoes));
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipAccessory));
			m_InfoPanel.SetData(m_FriendView);
			m_FriendViewItem.UpdateRoleIcon();
		}
	}

	/// <summary>
	/// Sends the UIDs of the given rows as gifts. An empty list returns before the wait overlay is
	/// shown.
	/// </summary>
	public void OnGiveAp(ArrayList Data)
	{
		if (Data.Count == 0)
		{
			return;
		}
		CSMessageWaitServer.s_instance.SetVisible(true);
		ArrayList ListData = new ArrayList();
		foreach (CSInterfaceFriendItem Item in Data)
		{
			ListData.Add(Item.m_Data.m_UID);
		}
		Hashtable Respond = null;
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			Respond = new Hashtable();
			Respond.Add("res", "0");
			// Offline, every requested UID is echoed back as a success.
			Respond.Add("list", ListData);
		}
		GiveFriendC2S.Send(ListData, Respond);
	}

	public void FriendGiveApOK(int Error, ArrayList SuccessList)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GiveFriend_" + Error.ToString()));
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_GetGiveK"));
			// Only the UIDs the server lists are marked as given. UIDs without a row in the
			// current tab are skipped.
			foreach (string GiveUID in SuccessList)
			{
				CSInterfaceFriendItem GiveItem = GetItemByUID(GiveUID);
				if (GiveItem != null)
				{
					GiveItem.m_Data.m_GiveState = CSFriendData.GiveState.CanNotGive;
				}
			}
			// Refreshes rows, bulk buttons and the counter, but only while the Friend tab is
			// showing.
			UpdateFriendButtonState();
		}
	}

	/// <summary>
	/// Claims gifts from the given rows, capped at the remaining daily allowance.
	/// </summary>
	public void OnGetAp(ArrayList Data)
	{
		if (Data.Count == 0)
		{
			return;
		}
		if (CSDataCenter.s_instance.m_GetApVale == CSDataCenter.s_GetApMax)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_MaxTodayGetAP"));
			return;
		}
		ArrayList ListData = new ArrayList();
		foreach (CSInterfaceFriendItem Item in Data)
		{
			// Stops adding UIDs once the count plus the pending ones reaches the cap. For example,
			// at 3 of 5 with four rows offered, two UIDs are sent and the rest wait.
			if (CSDataCenter.s_instance.m_GetApVale + ListData.Count >= CSDataCenter.s_GetApMax)
			{
				break;
			}
			ListData.Add(Item.m_Data.m_UID);
		}
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable Respond = null;
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			Respond = new Hashtable();
			Respond.Add("res", "0");
			Respond.Add("list", ListData);
			// Offline, the new AP is simulated as current AP plus each claimed UID times the
			// per-gift value.
			Respond.Add("ap", CSDataCenter.m_PKHallRoad.AP + ListData.Count * CSDataCenter.s_GetApValue);
			Respond.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000);
		}
		ReceiveFriendC2S.Send(ListData, Respond);
	}

	public void FriendGetApOK(int Error, CSRespondData.ReceiveFriendData Result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReceiveFriend_" + Error.ToString()));
		}
		else
		{
			CSDataCenter.m_PKHallRoad.AP = Result.ap;
			CSDataCenter.m_PKHallRoad.APLastAddTime = Result.ap_time;
			// The daily counter advances by the number of confirmed successes, not by the number
			// requested.
			CSDataCenter.s_instance.m_GetApVale += Result.succestList.Count;
			foreach (string GetUID in Result.succestList)
			{
				CSInterfaceFriendItem GetItem = GetItemByUID(GetUID);
				if (GetItem != null)
				{
					GetItem.m_Data.m_GetState = CSFriendData.GetState.HasGet;
					GetItem.UpdateButtonState();
				}
			}
			UpdateFriendButtonState();
			string Note = Localization.Get("Friend_Get");
			// Replaces "##" with the colored total, closed by NGUI's "[-]" tag. For example, two
			// successes at a value of 5 show 10.
			Note = Note.Replace("##", CSMessage.s_Color 
				+ (Result.succestList.Count * CSDataCenter.s_GetApValue).ToString() + "[-]");
			CSMessageClick.s_instance.OnMessageDisplay(Note, null, true, int.MaxValue);
		}
	}

	/// <summary>
	/// Collects every row that can still be gifted and passes them to OnGiveAp.
	/// </summary>
	public void ClickGiveAllAp()
	{
		ArrayList Ltem = new ArrayList();
		foreach (CSInterfaceFriendItem Item in m_ItemArray)
		{
			if (Item.m_Data.m_GiveState == CSFriendData.GiveState.CanGive)
			{
				Ltem.Add(Item);
			}
		}
		OnGiveAp(Ltem);
	}

	/// <summary>
	/// Collects every claimable row. OnGetAp then trims the list to the daily cap.
	/// </summary>
	public void ClickGetAllAp()
	{
		ArrayList Ltem = new ArrayList();
		foreach (CSInterfaceFriendItem Item in m_ItemArray)
		{
			if (Item.m_Data.m_GetState == CSFriendData.GetState.CanGet)
			{
				Ltem.Add(Item);
			}
		}
		OnGetAp(Ltem);
	}

	/// <summary>
	/// Enables the claim-all button only while under the daily cap and at least one row is CanGet,
	/// and disables it otherwise. The state is written only when it changes.
	/// </summary>
	void UpdateGetAllButton()
	{
		if (CSDataCenter.s_instance.m_GetApVale < CSDataCenter.s_GetApMax)
		{
			foreach (CSInterfaceFriendItem Item in m_ItemArray)
			{
				if (Item.m_Data.m_GetState == CSFriendData.GetState.CanGet)
				{
					if (m_GetAllButton.state == UIButtonColor.State.Disabled)
					{
						m_GetAllButton.enabled = true;
						m_GetAllButton.state = UIButtonColor.State.Normal;
					}
					return;
				}
			}
		}
		if (m_GetAllButton.state != UIButtonColor.State.Disabled)
		{
			m_GetAllButton.enabled = false;
			m_GetAllButton.state = UIButtonColor.State.Disabled;
		}
	}

	/// <summary>
	/// Enables the give-all button while any row is CanGive, and disables it otherwise. The state
	/// is written only when it changes.
	/// </summary>
	void UpdateGiveAllButton()
	{
		foreach (CSInterfaceFriendItem Item in m_ItemArray)
		{
			if (Item.m_Data.m_GiveState == CSFriendData.GiveState.CanGive)
			{
				if (m_GiveAllButton.state == UIButtonColor.State.Disabled)
				{
					m_GiveAllButton.enabled = true;
					m_GiveAllButton.state = UIButtonColor.State.Normal;
				}
				return;
			}
		}
		if (m_GiveAllButton.state != UIButtonColor.State.Disabled)
		{
			m_GiveAllButton.enabled = false;
			m_GiveAllButton.state = UIButtonColor.State.Disabled;
		}
	}

	public void UpdateFriendButtonState()
	{
		if (m_NowType != FriendType.Friend)
		{
			return;
		}
		foreach (CSInterfaceFriendItem Item in m_ItemArray)
		{
			Item.UpdateButtonState();
		}
		UpdateGetAllButton();
		UpdateGiveAllButton();
		UpdateGetApValue();
	}

	/// <summary>
	/// The search box is shown even when the friend list is full. In that case only the full
	/// message appears, and the refetch flag stays set.
	/// </summary>
	public void ShowInvite()
	{
		m_SearchObject.SetActive(true);
		m_SearchInput.value = string.Empty;
		if (CSDataCenter.s_instance.GetFriendCount() >= CSDataCenter.s_instance.GetFriendMaxValue())
		{
			m_CenterLabel.gameObject.SetActive(true);
			m_CenterLabel.text = Localization.Get("Friend_Full");
			return;
		}

		if (m_ReGetRandomFriemd == true)
		{
			m_ReGetRandomFriemd = false;
			CSMessageWaitServer.s_instance.SetVisible(true);
			// The cache is emptied before the request so the response fills it from scratch.
			m_RandomInviteData.Clear();
			Hashtable Respond = null;
			if (CSNetworkManager.s_NowNetwork.m_Connection == false)
			{
				// Offline, five made-up candidates are generated with random ids, levels and login
				// times 1 to 29 days before now.
				ArrayList List = new ArrayList();
				for (int i = 0; i < 5; i++)
				{
					List.Add(CSDataCenter.s_instance.NewFriendData(Random.Range(400000, 499999).ToString(),
						"Random" + i.ToString(), Random.Range(10, 19),
						(CSDataCenter.s_instance.GetNowTime() - Random.Range(1, 30) * 24 * 60 * 60) * 1000,
						(1100000 + Random.Range(1, 6)).ToString(), 0, 0));
				}
				Respond = new Hashtable();
				Respond.Add("res", "0");
				Respond.Add("list", List);
			}
			RandomPlayerC2S.Send(Respond);
		}
		else
		{
			AddItemData(m_RandomInviteData);
			m_ItemScrollView.ResetPosition();
		}
	}

	public void GetFriendRandomDataOK(int Error, List<CSRespondData.FriendData> Result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RandomPlayer_" + Error.ToString()));
			return;
		}
		foreach (CSRespondData.FriendData Data in Result)
		{
			CSFriendData RandomData = CSDataCenter.s_instance.NewFriend(Data);
			// Dictionary.Add throws if one response contains the same UID twice.
			m_RandomInviteData.Add(RandomData.m_UID, RandomData);
		}
		AddItemData(m_RandomInviteData);
		m_ItemScrollView.ResetPosition();
	}

	public void ClickSearch()
	{
		if (m_SearchInput.value == string.Empty)
		{
			return;
		}
		// Your own UID may carry a prefix separated by "_". Only the piece after the first
		// underscore is compared, so "a_123" gives "123", and a UID without an underscore is used
		// whole.
		string[] Splites = CSDataCenter.m_PKRoleInfo.UID.Split(new string[] { "_" },System.StringSplitOptions.None);
		string MyUID = Splites.Length == 1 ? Splites[0] : Splites[1];
		if (m_SearchInput.value == CSDataCenter.m_PKHallRoad.Name || m_SearchInput.value == MyUID)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_SearchError"));
			return;
		}

		if (CSDataCenter.s_instance.CheckIsFriend(m_SearchInput.value))
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_SearchError"));
			return;
		}
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable Respond = null;
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			Respond = new Hashtable();
			// Offline, the search succeeds when the roll is 51 to 99 out of 0 to 99. Otherwise
			// "res" is "1" and the error path runs.
			if (Random.Range(0, 100) > 50)
			{
				ArrayList List = new ArrayList();
				for (int i = 0; i < 7; i++)
				{
					List.Add(CSDataCenter.s_instance.NewFriendData(Random.Range(400000, 499999).ToString(),
						"Search" + i.ToString(), Random.Range(10, 19),
						(CSDataCenter.s_instance.GetNowTime() - Random.Range(1, 30) * 24 * 60 * 60) * 1000,
						(1100000 + Random.Range(1, 6)).ToString(), 0, 0));
				}
				Respond.Add("res", "0");
				Respond.Add("list", List);
			}
			else
			{
				Respond.Add("res", "1");
			}
		}
		FindPlayerC2S.Send(m_SearchInput.value, Respond);
	}

	public void FriendSearchOK(int error, List<CSRespondData.FriendData> Result)
	{
		// Search results replace the current rows, but the cached random candidates are kept. On
		// an error the list stays empty.
		ClearData();
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FindPlayer_" + error.ToString()));
		}
		else if (Result.Count == 0)
		{
			m_CenterLabel.gameObject.SetActive(true);
			m_CenterLabel.text = Localization.Get("Friend_InviteError");
			m_CenterButton.SetActive(true);
			m_CenterButtonLabel.text = Localization.Get("Friend_InviteAgain");
		}
		else
		{
			m_CenterLabel.gameObject.SetActive(false);
			m_CenterButton.SetActive(false);
			m_SearchInput.value = string.Empty;
			Dictionary<string, CSFriendData> AllData = new Dictionary<string, CSFriendData>();
			foreach (CSRespondData.FriendData Data in Result)
			{
				CSFriendData FriendData = CSDataCenter.s_instance.NewFriend(Data);
				AllData.Add(FriendData.m_UID, FriendData);
			}
			AddItemData(AllData);
		}
	}

	CSFriendData m_FriendInvite;
	/// <summary>
	/// Rejects inviting yourself (compared against the full role UID) or an existing friend, then
	/// sends the invite and keeps the target for FriendInviteOK.
	/// </summary>
	public void DoInvite(CSFriendData Data)
	{
		if (Data.m_UID == CSDataCenter.m_PKRoleInfo.UID)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_AskErrorSelf"));
			return;
		}
		if (CSDataCenter.s_instance.CheckIsFriend(Data.m_UID))
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_AskErrorFriend"));
			return;
		}
		m_FriendInvite = Data;
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable Respond = null;
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			Respond = new Hashtable();
			Respond.Add("res", "0");
		}

		AddFriendC2S.Send(m_FriendInvite.m_UID, Respond);
	}

	public void FriendInviteOK(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AddFriend_" + Error.ToString()));
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_GetAskOK"));
			// Dropping the invitee from the cache keeps them out of the Invite tab when ReShow
			// rebuilds it from that cache.
			if (m_RandomInviteData.ContainsKey(m_FriendInvite.m_UID) == true)
			{
				m_RandomInviteData.Remove(m_FriendInvite.m_UID);
			}
			ReShow();
		}
		m_FriendInvite = null;
	}

	/// <summary>
	/// Shows the same counters as the Friend tab, with requests listed newest login first, or an
	/// invite prompt when there are none.
	/// </summary>
	public void ShowRequest()
	{
		m_FriendValueLabel.gameObject.SetActive(true);
		m_TodatGetLabel.gameObject.SetActive(true);
		m_TodatGetValueLabel.gameObject.SetActive(true);
		Dictionary<string, CSFriendData> AllData = CSDataCenter.s_instance.GetFriendRequestData();
		if (AllData.Count > 0)
		{
			m_CenterLabel.gameObject.SetActive(false);
			ArrayList LoginList = SortLoginTime(AllData);
			AddItemData(LoginList);
		}
		else
		{
			m_CenterLabel.gameObject.SetActive(true);
			m_CenterLabel.text = Localization.Get("Friend_InviteNullNote");
			m_CenterButton.gameObject.SetActive(true);
			m_CenterButtonLabel.text = Localization.Get("Friend_GoInvite");
		}
	}

	int m_DoFriendType;
	/// <summary>
	/// Only type values up to Refused are sent. Anything larger is ignored, without an overlay or a
	/// message. The type and the friend are stored so the response can be routed.
	/// </summary>
	public void DoFriend(int Type, CSFriendData Data)
	{
		if (Type <= (int)CSRespondData.ResponsesAddFriend.Type.Refused)
		{
			m_DoFriendType = Type;
			m_DoFriendData = Data;
			CSMessageWaitServer.s_instance.SetVisible(true);
			Hashtable Respond = null;
			if (CSNetworkManager.s_NowNetwork.m_Connection == false)
			{
				Respond = new Hashtable();
				Respond.Add("res", "0");
			}
			ResponsesAddFriendC2S.Send(m_DoFriendType,
			    m_DoFriendData.m_UID, Respond);
		}
	}

	CSFriendData m_DoFriendData;
	/// <summary>
	/// Routes the single response event by the stored type, then sets the type to int.MaxValue so a
	/// later response without a new DoFriend call matches neither branch.
	/// </summary>
	public void RespondDoFriend(int Error)
	{
		if (m_DoFriendType == (int)CSRespondData.ResponsesAddFriend.Type.Accepted)
		{
			FriendAcceptedOK(Error);
		}
		else if (m_DoFriendType == (int)CSRespondData.ResponsesAddFriend.Type.Refused)
		{
			FriendRefusedOK(Error);
		}
		m_DoFriendType = int.MaxValue;
	}

	/// <summary>
	/// On success, the request is removed from the data center and the Request tab is rebuilt, so
	/// the accepted entry disappears.
	/// </summary>
	public void FriendAcceptedOK(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ResponsesAddFriend_" + Error.ToString()));
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_AcceptedOK"));
			CSDataCenter.s_instance.RemoveFriendRequest(m_DoFriendData.m_UID);
			ReShow();
		}
		m_DoFriendData = null;
	}

	/// <summary>
	/// Same flow as acceptance with a different message. The request entry is removed either way.
	/// </summary>
	public void FriendRefusedOK(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ResponsesAddFriend_" + Error.ToString()));
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_RefusedOK"));
			CSDataCenter.s_instance.RemoveFriendRequest(m_DoFriendData.m_UID);
			ReShow();
		}
		m_DoFriendData = null;
	}
}
