/*
 * Runs an activity window: Start orders the activity data by open state, builds one list entry per
 * activity and selects the current one. Selecting an entry in ClickItem refills the detail scroll
 * view from top to bottom. It uses a running Y offset, m_AccPosY, for the description, exchange
 * rows, progress bar, reward items and the action button. The button either loads another
 * interface or sends a reward claim. GetRewardOK handles that claim's reply, credits coins and
 * items, and reselects the activity. Exchange rows call Exchange, whose reply ExchangeRewardOK
 * removes the cost items and refreshes the rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Holoville.HOTween.Core.TweenDelegate;
using System;

public class CSInterfaceActivity : MonoBehaviour
{
	/// <summary>
	/// Exchange rows in the detail view. ShowGetReward destroys and rebuilds them on each
	/// selection, and ExchangeRewardOK refreshes them.
	/// </summary>
	ArrayList m_GetRewardManyArray = new ArrayList();
	/// <summary>
	/// Reward item GameObjects made by ShowReward; they are destroyed when the next activity is
	/// selected.
	/// </summary>
	ArrayList m_ItemArray = new ArrayList();
	/// <summary>
	/// One list entry per activity; ClickItem asks each of them to update its background.
	/// </summary>
	[SerializeField]
	ArrayList m_ActivityList = new ArrayList();

	
	[SerializeField]
	private UIPanel m_Panel;
	
	[SerializeField]
	private UILabel m_Title;
	[SerializeField]
	private UILabel m_NowTime;
	[SerializeField]
	private UILabel m_TimeValue;
	[SerializeField]
	private UILabel m_DescriptionValue;
	
	[SerializeField]
	private GameObject m_BarObject;
	[SerializeField]
	private CSInterfaceActivityBar m_ActivityBar;
	
	[SerializeField]
	private GameObject m_ButtonObject;
	[SerializeField]
	private UILabel m_ButtonValue;

	
	[SerializeField]
	private GameObject m_GetRewardItemManyPrefab;
	[SerializeField]
	private GameObject m_RewardItemPrefab;
	
	[SerializeField]
	private GameObject m_ActivityPrefab;
	[SerializeField]
	private UIScrollView m_ActivityScrollView;


	[SerializeField]
	private UIPanel m_InfoPanel;
	[SerializeField]
	private UIScrollView m_InfoScrollView;
	[SerializeField]
	private UISprite m_BarSize;

	/// <summary>
	/// Clip regions for the detail panel: FixedUpdate uses index 0 while the action button is shown
	/// and index 1 while it is hidden.
	/// </summary>
	[SerializeField]
	private Vector4[] m_Scroll = new Vector4[2];

	/// <summary>
	/// Set at the end of ClickItem; while true, FixedUpdate hides the button when the IAP manager
	/// reports that IAP is not in use.
	/// </summary>
	bool m_IsInterfaceIAP;
	/// <summary>
	/// Running Y position in the detail scroll view; each AddObject call moves it further down.
	/// </summary>
	float m_AccPosY;

	List<CSActivityData> m_ActivityData = new List<CSActivityData>();
	public CSActivityData m_NowActivityData;
	/// <summary>
	/// Starts at long.MaxValue so the first Update finds a different time and fills the clock
	/// label.
	/// </summary>
	long m_PreTime = long.MaxValue;

	void Start()
	{
		// OnDestroy sets the mode back to 0, so the changed shader mode lasts only while this
		// window exists.
		CSDataManager.s_instance.SetAtlasShaderMode(1);

		m_BarObject.gameObject.SetActive(false);

		// Three passes over the same list, for Doing, Close and NotOpen in that order, each with
		// m_ActivityData as the destination.
		List<CSActivityData> m_List = CSDataCenter.s_instance.GetActivityData();
		CSDataCenter.s_instance.SortActivityData(m_List, m_ActivityData, CSActivityData.OpenState.Doing);
		CSDataCenter.s_instance.SortActivityData(m_List, m_ActivityData, CSActivityData.OpenState.Close);
		CSDataCenter.s_instance.SortActivityData(m_List, m_ActivityData, CSActivityData.OpenState.NotOpen);

		ShowActivity();
	}

	void OnEnable()
	{
		// The reply events are static, so handlers are added here and removed in OnDisable; a
		// disabled or destroyed window is then not called back.
		ReceiveActivityRewardS2C.onRespond += GetRewardOK;
		getItemActivityRewardS2C.onRespond += ExchangeRewardOK;
	}

	void OnDisable()
	{
		ReceiveActivityRewardS2C.onRespond -= GetRewardOK;
		getItemActivityRewardS2C.onRespond -= ExchangeRewardOK;
	}

	void OnDestroy()
	{
		CSDataManager.s_instance.SetAtlasShaderMode(0);
	}

	void Update()
	{
		long l_NowTime = CSDataCenter.s_instance.GetNowTime();
		// The label is rebuilt only when the time value changes. "##", "@@" and "$$" in the
		// localized text become month, day and hour.
		if (m_PreTime != l_NowTime)
		{
			m_PreTime = l_NowTime;
			DateTime l_Time = CSCommonFunctionScript.GetTime(l_NowTime);
			string l_Str = Localization.Get("Activity_Time");
			l_Str = l_Str.Replace("##", l_Time.Month.ToString());
			l_Str = l_Str.Replace("@@", l_Time.Day.ToString());
			l_Str = l_Str.Replace("$$", l_Time.Hour.ToString());
			m_NowTime.text = l_Str;
		}
	}

	/// <summary>
	/// Builds the list and shifts it so the current activity sits at y = 0. Entry i is placed at
	/// 105 * (l_Index - i). With 10 activities and the current one at index 8, only 1 entry follows
	/// it (fewer than 4), so l_Index becomes 6 and entries 6 to 9 land at 0, -105, -210 and -315.
	/// With 4 or fewer activities, l_Index stays 0.
	/// </summary>
	void ShowActivity()
	{
		if (m_ActivityData.Count == 0) return;

		int l_Index = 0;
		if (m_ActivityData.Count > 4)
		{
			foreach (CSActivityData i in m_ActivityData)
			{
				if (i.m_ID == CSActivity.s_NowActivityData.m_ID) break;
				l_Index++;
			}

			// If the current ID is not found, l_Index ends equal to Count, the difference is -1,
			// and l_Index becomes Count - 4.
			if ((m_ActivityData.Count - (l_Index + 1)) < 4) 
				l_Index = m_ActivityData.Count - 4;
		}

		for (int i = 0; i < m_ActivityData.Count; i++)
		{
			CSActivityData l_Data = m_ActivityData[i];
			GameObject l_GO = Instantiate(m_ActivityPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			l_GO.transform.parent = m_ActivityScrollView.transform;
			l_GO.transform.localScale = Vector3.one;
			l_GO.transform.localPosition = new Vector3(0, (105) * (l_Index - i), 0);
			CSInterfaceActivityItem l_Item = l_GO.gameObject.GetComponentInChildren<CSInterfaceActivityItem>();
			l_Item.SetData(this, l_Data);

			m_ActivityList.Add(l_Item);
		}

		ClickItem(CSActivity.s_NowActivityData);
	}

	/// <summary>
	/// Makes ItemData the selection and rebuilds the detail view. ShowDescription has to run first
	/// because it sets m_AccPosY from the description's printed height; the later Show methods then
	/// append below it in call order.
	/// </summary>
	public void ClickItem(CSActivityData ItemData)
	{
		m_NowActivityData = ItemData;

		foreach (CSInterfaceActivityItem i in m_ActivityList)
			i.UpdateBG();
		m_Title.text = m_NowActivityData.m_Title;
		// Uses "ActivityTime_1" twice. Replace swaps every match, so the first copy is fully
		// filled with start values before " to " and a second raw copy are appended; the second
		// pass then fills only that copy with end values.
		string l_Str = Localization.Get("ActivityTime_1");
		DateTime l_Time = CSCommonFunctionScript.GetTime(ItemData.m_TimeStart);
		l_Str = l_Str.Replace("##", l_Time.Year.ToString());
		l_Str = l_Str.Replace("@@", l_Time.Month.ToString());
		l_Str = l_Str.Replace("$$", l_Time.Day.ToString());
		l_Str = l_Str.Replace("%%", l_Time.Hour.ToString());
		l_Str += " " + Localization.Get("ActivityTime_To") + " ";
		l_Str += Localization.Get("ActivityTime_1");
		l_Time = CSCommonFunctionScript.GetTime(ItemData.m_TimeEnd);
		l_Str = l_Str.Replace("##", l_Time.Year.ToString());
		l_Str = l_Str.Replace("@@", l_Time.Month.ToString());
		l_Str = l_Str.Replace("$$", l_Time.Day.ToString());
		l_Str = l_Str.Replace("%%", l_Time.Hour.ToString());
		m_TimeValue.text = l_Str;

		m_AccPosY = 0.0f;
		ShowDescription();
		ShowGetReward();
		ShowBar();
		ShowReward();
		ShowButton();

		// Runs after every row has been placed, so the reset and the off/on toggle act on the new
		// content.
		m_InfoScrollView.ResetPosition();
		m_InfoScrollView.gameObject.SetActive(false);
		m_InfoScrollView.gameObject.SetActive(true);

		if (m_NowActivityData.m_ActivityTypeData.m_Interface == "InterfaceIAP")
			m_IsInterfaceIAP = true;
		else
			m_IsInterfaceIAP = false;
	}

	/// <summary>
	/// Moves down by SubPosY, places GO there, then moves down by EndSubPosY to reserve its height.
	/// For example, from -100, AddObject(go, 20, 140) puts go at -120 and leaves the next row to
	/// start at -260.
	/// </summary>
	void AddObject(GameObject GO, float SubPosY, float EndSubPosY)
	{
		m_AccPosY -= SubPosY;
		GO.SetActive(true);
		GO.transform.parent = m_InfoScrollView.transform;
		GO.transform.localScale = Vector3.one;
		GO.transform.localPosition = new Vector3(0, m_AccPosY, 0);
		m_AccPosY -= EndSubPosY;
	}

	void RemoveObject(GameObject GO)
	{
		// Moved back under this window and hidden, so the object leaves the scroll view's content.
		GO.transform.parent = gameObject.transform;
		GO.SetActive(false);
	}

	void ShowDescription()
	{
		m_DescriptionValue.text = m_NowActivityData.m_Description;
		// Rows start below the description text: for a label at y = -50 with a printed height of
		// 200, the offset becomes -250.
		m_AccPosY = m_DescriptionValue.transform.localPosition.y - m_DescriptionValue.printedSize.y;
	}

	void ShowGetReward()
	{
		foreach (CSInterfaceActivityGetRewardMany i in m_GetRewardManyArray)
			Destroy(i.gameObject);
		m_GetRewardManyArray.Clear();

		// Exchange rows need both a get button and a ShowReward key. There is one row per reward
		// entry, a gap of 20 above each, and a height returned by the row's SetData.
		if (m_NowActivityData.m_ActivityTypeData.m_GetButton > 0 && m_NowActivityData.m_ActivityTypeData.m_ShowReward != string.Empty)
		{
			for (int i = 0; i < m_NowActivityData.m_Reward.Count; i++)
			{
				GameObject l_GO = Instantiate(m_GetRewardItemManyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				CSInterfaceActivityGetRewardMany l_ActivityGetRewardMany = l_GO.gameObject.GetComponentInChildren<CSInterfaceActivityGetRewardMany>();
				m_GetRewardManyArray.Add(l_ActivityGetRewardMany);
				float l_EndNum = l_ActivityGetRewardMany.SetData(this, m_NowActivityData, i);
				AddObject(l_GO, 20, l_EndNum);
			}
		}
	}

	void ShowReward()
	{
		bool l_IsShowState;
		foreach (GameObject i in m_ItemArray)
			Destroy(i);
		m_ItemArray.Clear();

		// Plain reward items appear only when there is no get button, so they never appear
		// together with the exchange rows. Only LotteryChoice passes false as the show-state flag.
		if (m_NowActivityData.m_ActivityTypeData.m_GetButton > 0) return;
		l_IsShowState = (m_NowActivityData.m_Type == ActivityType.LotteryChoice) ? false : true;
		if (m_NowActivityData.m_ActivityTypeData.m_ShowReward == string.Empty) return;

		foreach (CSActivityReward l_Info in m_NowActivityData.m_Reward)
		{
			if (m_NowActivityData.m_Type == ActivityType.IAP_Item)
			{
				// For IAP_Item, the loop stops at the first reward with no IAP data, so that
				// reward and all later ones are not shown.
				if (CSDataCenter.s_instance.GetIAPDataByNote(l_Info.m_ID) == null)
					return;
			}

			GameObject l_GO = Instantiate(m_RewardItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			m_ItemArray.Add(l_GO);
			// Each reward item takes a gap of 20 and then 140 of height.
			AddObject(l_GO, 20, 140);
			CSInterfaceActivityReward l_Reward = l_GO.gameObject.GetComponentInChildren<CSInterfaceActivityReward>();
			if (m_NowActivityData.m_Type == ActivityType.LotteryChoice)
				l_Reward.SetData(l_Info, m_NowActivityData, l_IsShowState);
			else
				l_Reward.SetData(l_Info, m_NowActivityData, l_IsShowState);
		}
	}

	void ShowBar()
	{
		// The bar needs at least one reward because SetBarData reads the last reward as the goal.
		// Otherwise the bar object is pulled out of the scroll view.
		if (!String.IsNullOrEmpty(m_NowActivityData.m_ActivityTypeData.m_ShowBar) && m_NowActivityData.m_Reward.Count > 0)
		{
			AddObject(m_BarObject, 30, m_BarSize.height);
			m_ActivityBar.SetBarData(m_NowActivityData);
		}
		else
		{
			RemoveObject(m_BarObject);
		}
	}

	/// <summary>
	/// Decides every physics step whether the action button shows. Open == -1 hides it. Otherwise
	/// the button shows unless the state is NotOpen or Receive, and for TimeSign only while the
	/// first reward's state is 0. A set lock type whose lock result is true hides it, and so does
	/// an IAP interface while IAP is off.
	/// </summary>
	void FixedUpdate()
	{
		bool l_Active;
		if (m_NowActivityData.m_ActivityTypeData.m_Open == -1)
		{
			l_Active = false;
		}
		else
		{
			CSActivityData.OpenState l_OpenState = m_NowActivityData.GetOpenState();
			l_Active = (l_OpenState != CSActivityData.OpenState.NotOpen &&
				l_OpenState != CSActivityData.OpenState.Receive) &&
					(m_NowActivityData.m_Type != ActivityType.TimeSign || m_NowActivityData.m_Reward[0].m_State == 0);

			if (l_Active == true)
			if (m_NowActivityData.m_ActivityTypeData.m_LockType != CSDatabase.LockType.None &&
				CSDatabase.instance.GetLockResult(m_NowActivityData.m_ActivityTypeData.m_LockType) == true)
				l_Active = false;

			if (m_IsInterfaceIAP == true)
				if (CSIAPManager.instance.m_IsUseIAP == false)
					l_Active = false;
		}

		// Acts only on a change: activeSelf equals !l_Active only when the current visibility is
		// wrong. The clip region is then swapped to match.
		if (m_ButtonObject.activeSelf == !l_Active)
		{
			m_ButtonObject.SetActive(l_Active);
			if (l_Active == true)
				m_InfoPanel.baseClipRegion = m_Scroll[0];
			else
				m_InfoPanel.baseClipRegion = m_Scroll[1];
		}
	}

	void ShowButton()
	{
		// Open 0 or 1 shows "Mission_Go" and 2 shows "Activity_Get"; any other value keeps the
		// previous text.
		if (m_NowActivityData.m_ActivityTypeData.m_Open == 0 ||
			m_NowActivityData.m_ActivityTypeData.m_Open == 1)
			m_ButtonValue.text = Localization.Get("Mission_Go");
		else if (m_NowActivityData.m_ActivityTypeData.m_Open == 2)
			m_ButtonValue.text = Localization.Get("Activity_Get");

		// Called directly so visibility is applied now instead of at the next physics step.
		FixedUpdate();
	}
	
	public void ClickButton()
	{
		// Open 0 loads the interface as a child UI and closes this window.
		if (m_NowActivityData.m_ActivityTypeData.m_Open == 0)
		{
			CSUIsManager.s_LoadChildUI(m_NowActivityData.m_ActivityTypeData.m_Interface, null);
			ClickClose();
		}
		else if (m_NowActivityData.m_ActivityTypeData.m_Open == 1)
		{
			// Open 1 first sets the lottery type for lottery interfaces (note 1 gives Choice, note
			// 2 gives Cosplay, or the sub type parsed as an enum name) and then falls through to
			// the shared load at the end. Enum.Parse throws if the sub type names no member.
			if (m_NowActivityData.m_Type == ActivityType.LotteryChoice)
			{
				if (m_NowActivityData.m_Note == 1)
					CSInterfaceLottery.s_LotteryType = CSInterfaceLottery.LotteryType.Choice;
				else if (m_NowActivityData.m_Note == 2)
					CSInterfaceLottery.s_LotteryType = CSInterfaceLottery.LotteryType.Cosplay;
			}
			else if (m_NowActivityData.m_ActivityTypeData.m_Interface == "InterfaceLottery")
				CSInterfaceLottery.s_LotteryType = (CSInterfaceLottery.LotteryType)Enum.Parse(typeof(CSInterfaceLottery.LotteryType), m_NowActivityData.m_ActivityTypeData.m_InterfaceSubType);
			else if (m_NowActivityData.m_Type == ActivityType.EliteItemDouble)
			{
				CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
				CSUIsManager.s_LoadMainUI(m_NowActivityData.m_ActivityTypeData.m_Interface, "InterfaceLobby", null);
				ClickClose();
				return;
			}
			else if (m_NowActivityData.m_Type == ActivityType.NormalCoinDouble)
			{
				CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
				CSUIsManager.s_LoadMainUI(m_NowActivityData.m_ActivityTypeData.m_Interface, "InterfaceLobby", null);
				ClickClose();
				return;
			}
			else if (m_NowActivityData.m_Type == ActivityType.NormalItemDouble)
			{
				CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
				CSUIsManager.s_LoadMainUI(m_NowActivityData.m_ActivityTypeData.m_Interface, "InterfaceLobby", null);
				ClickClose();
				return;
			}
			else if (m_NowActivityData.m_Type == ActivityType.Assassin)
			{
				// The Assassin type loads its info first, and the loading screen, main UI load and
				// close run only in the callback.
				CSDataCenter.s_instance.LoadAssassinInfo(delegate() {
					CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
					CSUIsManager.s_LoadMainUI(m_NowActivityData.m_ActivityTypeData.m_Interface, "InterfaceLobby", null);
					ClickClose();
				});
				return;
			}

			CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
			CSUIsManager.s_LoadMainUI(m_NowActivityData.m_ActivityTypeData.m_Interface, "InterfaceLobby", null);
			ClickClose();
		}
		else if (m_NowActivityData.m_ActivityTypeData.m_Open == 2)
		{
			GetReward();
		}
	}

	/// <summary>
	/// Shows the wait indicator; GetRewardOK hides it on both success and error. When not
	/// connected, a local table with "res" set to "0" is passed to Send instead of null.
	/// </summary>
	void GetReward()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable l_ServerClientTable = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
			l_ServerClientTable = new Hashtable() { { "res", "0" } };
		ReceiveActivityRewardC2S.Send(m_NowActivityData.m_OriginalType, l_ServerClientTable);
	}

	/// <summary>
	/// On success, each coin kind above 0 is added to the player's totals and to the popup list.
	/// vcoin is also passed to CSTalkingData.OnReward when that instance exists, and each reward
	/// item is applied through SetItemData and SetCoinData.
	/// </summary>
	public void GetRewardOK(int Error, CSRespondData.ReceiveActivityReward Result)
	{
		if(Error == 0)
		{
			CSMessageWaitServer.s_instance.SetVisible(false);
			ArrayList l_RewardList = new ArrayList();
			if (Result.gcoin > 0)
			{
				CSDataCenter.m_PKHallRoad.Coin_General += Result.gcoin;
				l_RewardList.Add(CSDatabase.NewRewardInfo("gcoin", Result.gcoin));
			}	
			if (Result.vcoin > 0)
			{
				CSDataCenter.m_PKHallRoad.Coin_Virtual += Result.vcoin;
				if (CSTalkingData.s_instance != null)
					CSTalkingData.s_instance.OnReward("ReceiveActivityReward", Result.vcoin);
				l_RewardList.Add(CSDatabase.NewRewardInfo("vcoin", Result.vcoin));
			}
			if (Result.pcoin > 0)
			{
				CSDataCenter.m_PKHallRoad.Coin_PVP += Result.pcoin;
				l_RewardList.Add(CSDatabase.NewRewardInfo("pcoin", Result.pcoin));
			}
			if (Result.ecoin > 0)
			{
				CSDataCenter.m_PKHallRoad.Coin_Elite += Result.ecoin;
				l_RewardList.Add(CSDatabase.NewRewardInfo("ecoin", Result.ecoin));
			}
			foreach (CSRespondData.Reward L in Result.reward)
			{
				CSDatabase.instance.SetItemData(L.id, L.amount);
				CSDatabase.instance.SetCoinData(L.id, L.amount, "Activity SingIn");
				l_RewardList.Add(CSDatabase.NewRewardInfo(L));
			}
			if (l_RewardList.Count > 0)
				CSMessageItemClick.s_instance.ShowItemPanel(l_RewardList);

			// Marks the first reward as received and reselects the activity so the whole detail
			// view and the button are rebuilt.
			m_NowActivityData.m_Reward[0].m_State = 1;
			ClickItem(m_NowActivityData);
		}
		else
		{
			CSMessageWaitServer.s_instance.SetVisible(false);
			// The error code forms the message key: error 3 shows "ReceiveActivityReward_3" for 3
			// seconds.
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReceiveActivityReward_" + Error), 3.0f);
		}
	}

	public void ClickClose()
	{
		CSMessageItem.s_instance.OverItem(null);
		// CloseFinish is passed as the callback and runs once the panel effect ends.
		CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
	}

	public void CloseFinish()
	{
		// Unity destroys the object at the end of the frame, so gameObject is still usable in the
		// next call.
		Destroy(gameObject);
		CSUIsManager.s_SetChildList(gameObject, false);

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Index and entry of the pending exchange; ExchangeRewardOK gets no index and reads them from
	/// here.
	/// </summary>
	int m_ExchangeIndex = 0;
	CSActivityReward m_RewardInfoList;
	public void Exchange(int Index)
	{
		m_ExchangeIndex = Index;
		m_RewardInfoList = m_NowActivityData.m_Reward[m_ExchangeIndex];

		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable l_ServerClientTable = null;
		// When not connected, a local table is built with "rs" set to "0" and an itemID/amount
		// pair for each item the entry gives.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList l_RewardList = new ArrayList();
			foreach (CSDatabase.RewardInfo i in m_RewardInfoList.m_Reward)
			{
				Hashtable ht = new Hashtable();
				ht.Add("itemID", i.m_ID);
				ht.Add("amount", i.m_Amount);
				l_RewardList.Add(ht);
			}
			l_ServerClientTable = new Hashtable() { { "rs", "0" }, { "rewadList", l_RewardList } };
		}
		getItemActivityRewardC2S.Send(m_NowActivityData.m_ID, m_NowActivityData.m_OriginalType, Index, l_ServerClientTable);
	}

	public void ExchangeRewardOK(int Error, CSRespondData.ExchangeActivityReward Result)
	{
		if (Error == 0)
		{
			CSMessageWaitServer.s_instance.SetVisible(false);
			
			// With no target items listed, the entry's m_ID is parsed as the count of the
			// activity's m_TargetItem to remove: "50" removes 50. Otherwise each target item's
			// amount is removed. int.Parse throws on a non-numeric ID.
			if (m_RewardInfoList.m_TargetItem.Count == 0)
			{
				int l_TargetItem = int.Parse(m_RewardInfoList.m_ID);
				CSDatabase.instance.SetItemData(m_NowActivityData.m_TargetItem, -l_TargetItem);
				CSDatabase.instance.SetCoinData(m_NowActivityData.m_TargetItem, -l_TargetItem, "ReceiveActivityReward");
			}
			else
			{
				foreach (CSDatabase.RewardInfo i in m_RewardInfoList.m_TargetItem)
				{
					int l_Need = i.m_Amount;
					CSDatabase.instance.SetItemData(i.m_ID, -l_Need);
					CSDatabase.instance.SetCoinData(i.m_ID, -l_Need, "ReceiveActivityReward");
				}
			}

			ArrayList l_RewardList = new ArrayList();
			foreach (CSRespondData.Reward L in Result.reward)
			{
				CSDatabase.instance.SetItemData(L.id, L.amount);
				CSDatabase.instance.SetCoinData(L.id, L.amount, "Activity Exchange");
				l_RewardList.Add(CSDatabase.NewRewardInfo(L));
			}
			if (l_RewardList.Count > 0)
				CSMessageItemClick.s_instance.ShowItemPanel(l_RewardList);
			
			CSActivityReward l_RewardInfo = m_NowActivityData.m_Reward[m_ExchangeIndex];
			// Only the two Rank exchange types mark the entry done; other types leave its state as
			// it was.
			if (m_NowActivityData.m_Type == ActivityType.Rank_ExchangeOne)
			{
				l_RewardInfo.m_State = 1;
			}
			else if (m_NowActivityData.m_Type == ActivityType.Rank_ManyExchangeOne)
			{
				l_RewardInfo.m_State = 1;
			}
			
			// Owned amounts changed, so every row rechecks its button and its need counts.
			foreach (CSInterfaceActivityGetRewardMany i in m_GetRewardManyArray)
			{
				i.UpdateButton();
				i.UpdateInfo();
			}
		}
		else
		{
			CSMessageWaitServer.s_instance.SetVisible(false);
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("getItemActivityReward_" + Error), 3.0f);
		}
	}
}
