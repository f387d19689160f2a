/*
 * Drives the PVP lobby panel: it shows the player's rank, win/loss record, rank reward grid, coin
 * balance, remaining attempts and cooldown, and fills the opponent slots from a server reply.
 * State is read from and written to the CSDataCenter and CSDatabase singletons. Requests go out
 * through the C2S Send calls, and answers come back through the S2C onRespond events, which are
 * subscribed only while the panel is enabled. Buying attempts and resetting the cooldown both pass
 * through a coin check, a confirm dialog and a server reply that updates costs and counters.
 * Choosing an opponent stores it and hands it to CSGameManager before the fight UI loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfacePVP : MonoBehaviour 
{	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other scripts can reach the open panel; it is null
	/// while no panel exists.
	/// </summary>
	public static CSInterfacePVP					s_instance = null;
	
	[SerializeField] private GameObject				m_RankButton;
	[SerializeField] private GameObject				m_ChangeRoleButton;
	[SerializeField] private UISprite				m_RoleIcon;
	[SerializeField] private UISprite				m_RoleBG;
	[SerializeField] private UILabel				m_RoleLv;
	[SerializeField] private UILabel				m_RankRecord;
	[SerializeField] private UISprite[]				m_RankNumber;
	[SerializeField] private UISprite				m_CrownIcon;
	[SerializeField] private UISprite				m_RankIcon;
	[SerializeField] private UILabel				m_Coin_PVP;
	[SerializeField] private CSInterfacePVP_OpponentItem[]	m_OpponentItem;
	[SerializeField] private GameObject				m_RankMax;	
	[SerializeField] private GameObject				m_Times_BuyTimes;
	[SerializeField] private UILabel				m_Times_BuyTimes_Cost;
	[SerializeField] private GameObject				m_Times_ResetCD;
	[SerializeField] private GameObject				m_Times_ResetCD_Info;
	[SerializeField] private UILabel				m_Times_ResetCD_Cost;
	[SerializeField] private UILabel				m_Times_ResetCDTime;
	[SerializeField] private UILabel				m_Times_ResetCDTimes;	
	[SerializeField] private GameObject				m_ItemPrefab;
	[SerializeField] private UIScrollView			m_ItemScrollView;
	[SerializeField] private UISprite				m_LogNote;
	
	/// <summary>
	/// Holds the reward item components created by NewRewardItem; its Count sets the grid position
	/// of the next item and decides which items lose their divider line.
	/// </summary>
	private System.Collections.ArrayList						m_ItemArray = new System.Collections.ArrayList();
	
	/// <summary>
	/// Opponent chosen in ClickBattle, read later by InitBattleUI after the delayed Invoke.
	/// </summary>
	private CSPVP_PlayerData				m_Data;
	
	/// <summary>
	/// 1 selects the cooldown-reset prompt and 2 the buy-attempts prompt; ShowMessage sets it and
	/// MessageClickOK reads it to pick the action on confirm.
	/// </summary>
	private int								m_MessageType;

	private void Awake ()
	{
		s_instance = this;
	}
	
	private void OnEnable ()
	{
		// Handlers are attached only while enabled and removed in OnDisable, so server replies
		// never reach a disabled or destroyed panel.
		GetPvPOpponentS2C.onRespond += GetOpponentResult;
		BuyPvPTimesS2C.onRespond += BuyPvpTimesOK;
		RefreshPvPCoolDownS2C.onRespond += RefreshCDTime;
	}

	private void OnDisable ()
	{
		GetPvPOpponentS2C.onRespond -= GetOpponentResult;
		BuyPvPTimesS2C.onRespond -= BuyPvpTimesOK;
		RefreshPvPCoolDownS2C.onRespond -= RefreshCDTime;
	}
	
	private void OnDestroy ()
	{
		s_instance = null;
		
		// Skipped while the application is quitting; otherwise the role, skill and equipment
		// popups opened from this panel are hidden so they do not outlive it.
		if (CSGameApplication.isQuitting == false)
		{
			CSMessageRolePVP.s_instance.OnMessageHide();
			CSMessageSkillInfo.s_instance.OnMessageHide();
			CSMessageEquipInfo.s_instance.OnMessageHide();		
		}
	}
	
	// Use this for initialization
	private void Start () 
	{						
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
		CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);
		// The rank button is visible only when the scene manager flags a PVP scene.
		m_RankButton.SetActive(CSSceneManager.s_instance.m_IsPVP);
		
		Init();
		
		SetPromptPVP();
		
		// Half a second later the battle loading overlay is hidden and any active tutorial step
		// resumes.
		Invoke("HideBattleLoading",0.5f);		
	}
	
	public void Init ()
	{
		// The log note marks unseen battle log changes; ClickBattleLog and the log panel's Show
		// clear it.
		m_LogNote.gameObject.SetActive(CSDataCenter.s_instance.m_PvpLogChange);
		
		string text = Localization.Get("PVP_Record");
		
		// "##" in the localized template takes the win count and "@@" the loss count, e.g. 12 wins
		// and 3 losses put "12 " and " 3 " in place.
		text = text.Replace ("##",CSDataCenter.s_instance.m_PVP_Win.ToString()+" ");
		text = text.Replace ("@@"," "+CSDataCenter.s_instance.m_PVP_Lose.ToString()+" ");		
		
		m_RankRecord.text = text;
		
		UpdateReward();
		UpdateTimes();
		UpdateCoin();
		UpdateRankNumber();
		UpdateCost();
		UpdateRole();
		
		// At rank 1 the max-rank marker shows, and GetOpponentData returns without requesting
		// opponents.
		if (CSDataCenter.s_instance.m_PVP_Rank == 1)
		{
			m_RankMax.SetActive(true);
		}
		else
		{
			m_RankMax.SetActive(false);
		}
			
		// All opponent slots are hidden first; only slots filled by GetOpponentResult get new
		// data.
		foreach(CSInterfacePVP_OpponentItem csItem in m_OpponentItem)
		{
			csItem.Hide();
		}
		
		// Without a chosen PVP role no opponents are requested; SetPVP_Role makes that request on
		// the first selection.
		if (CSDataCenter.s_instance.m_PVP_Role != string.Empty)
		{
			GetOpponentData();
		}		
	}
	
	public void SetPromptPVP ()
	{
		CSPromptManager.s_CheckTargetType (m_ChangeRoleButton.transform, CSPromptManager.TargetType.PVP);		
	}
	
	public void SetPVP_Role (string RoleID)
	{
		// bNew is true only when no PVP role was set before, i.e. on the first selection.
		bool bNew = false;
		if (CSDataCenter.s_instance.m_PVP_Role == string.Empty)
		{
			bNew = true;	
		}
		
		CSDataCenter.s_instance.m_PVP_Role = RoleID;
		
		CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.PVP);
		
		UpdateRole();
		
		// The first selection also runs the rank, reward and opponent updates that Init skipped
		// while no role was set.
		if (bNew)
		{
			UpdateRankNumber();
			UpdateReward();
			GetOpponentData();	
		}		
	}
	
	private void GetOpponentData  ()
	{
		if (CSDataCenter.s_instance.m_PVP_Rank == 1)
		{
			return;	
		}
		
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable jsonObject = null;
		// jsonObject stays null while connected; offline, a local reply with res "0" and opponents
		// from CSPVP_NPC.NewOpponent with 1, 50 and 100 is passed instead.
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			jsonObject = new Hashtable();
			ArrayList list = new ArrayList();		
			
			//Test
			if (CSDataCenter.s_instance.m_PVP_Rank != 1)
			{		
				list.Add(CSPVP_NPC.NewOpponent(1));
				list.Add(CSPVP_NPC.NewOpponent(50));
				list.Add(CSPVP_NPC.NewOpponent(100));
			}
			jsonObject.Add("res","0");			
			jsonObject.Add("list", list);
		}		
		
		GetPvPOpponentC2S.Send(jsonObject);
	}
	
	public void GetOpponentResult (int Error, List<CSRespondData.PvpOpponent> ResultData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (Error == 0)
		{
			// Entry i goes to slot m_OpponentItem[i], so the reply must not hold more entries than
			// there are slots; the local reply holds three.
			for( int i = 0; i < ResultData.Count; i++) 
			{
				CSRespondData.PvpOpponent Data = ResultData[i];
				CSPVP_PlayerData playerData = CSPVP_NPC.ParseOpponentData(i, Data);
				m_OpponentItem[i].SetData(playerData);				
			}		
		}
		else
		{
			// The error code picks the localized text, e.g. Error 2 reads the key
			// "GetPvPOpponent_2".
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetPvPOpponent_"+Error), 3f);
		}
	}
	
	private void Clear ()
	{
		// Destroys every reward item and empties the list so the next layout starts again at grid
		// index 0.
		foreach( CSInterfacePVP_RewardItem csItem in m_ItemArray) 
		{
			Object.Destroy(csItem.gameObject);	
		}
		m_ItemArray.Clear();	
	
	}
						
	private void UpdateReward ()
	{
		Clear();
		
		// The grid stays empty when the database has no reward for the current rank.
		CSDatabase.CSPvpReward reward = CSDatabase.instance.GetPvpRewardByRank(CSDataCenter.s_instance.m_PVP_Rank);		
		if (reward == null)
		{
			return;	
		}
		CSInterfacePVP_RewardItem item = null;
		// Each coin kind is added only when positive, with type 1 for general, 2 for virtual and 3
		// for PVP coin; items follow with type 4 and their ID.
		if (reward.m_Coin_General > 0)
		{
			item = NewRewardItem(1, string.Empty, reward.m_Coin_General);
		}
		if (reward.m_Coin_Virtual > 0)
		{
			item = NewRewardItem(2, string.Empty, reward.m_Coin_Virtual);
		}
		if (reward.m_Coin_PVP > 0)
		{
			item = NewRewardItem(3, string.Empty, reward.m_Coin_PVP);
		}
		foreach (CSDatabase.RewardInfo Item in reward.m_ItemData)
		{			
			item = NewRewardItem(4, Item.m_ID, Item.m_Amount);
		}		
		
		// Items sit in rows of two, so the bottom row's divider lines are hidden: with 4 items
		// indices 2 and 3 share the last row, with 3 items only index 2 is on it.
		if (m_ItemArray.Count%2 == 0)
		{
			item = null;
			item = m_ItemArray[m_ItemArray.Count-1] as CSInterfacePVP_RewardItem;
			if (item != null)
			{
				item.HideLine();				
			}
			item = null;
			item = m_ItemArray[m_ItemArray.Count-2] as CSInterfacePVP_RewardItem;
			if (item != null)
			{
				item.HideLine();				
			}			
		}
		else if (m_ItemArray.Count%2 == 1)
		{
			item = null;
			item = m_ItemArray[m_ItemArray.Count-1] as CSInterfacePVP_RewardItem;
			if (item != null)
			{
				item.HideLine();				
			}			
		}
		
		// Rebuilding changes the content, so the scroll view is returned to its start position.
		m_ItemScrollView.ResetPosition();
	}
	
	private CSInterfacePVP_RewardItem NewRewardItem (int Type, string ID, int Amount)
	{
		GameObject obj = Object.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		obj.transform.parent = m_ItemScrollView.transform;
        obj.transform.localScale = Vector3.one;	
		// Two-column grid from the current count: x is 0 or 180 by parity, and y drops 60 per full
		// row starting at -60, so counts 0, 1, 2, 3 give (0,-60), (180,-60), (0,-120), (180,-120).
		obj.transform.localPosition = new Vector3(m_ItemArray.Count%2*180,-60*(m_ItemArray.Count/2)-60, 0);
		CSInterfacePVP_RewardItem node = obj.gameObject.GetComponentInChildren<CSInterfacePVP_RewardItem>();		
		node.SetData(Type, ID, Amount);
		m_ItemArray.Add(node);
		return node;		
	}
		 	
	private void UpdateRankNumber ()
	{
		// Draws the rank digits with "UI00_NumT2_" sprites and picks the crown and rank icon for
		// that rank.
		CSCommonFunctionScript.SetNumber(m_RankNumber, CSDataCenter.s_instance.m_PVP_Rank,"UI00_NumT2_",false);	
		CSCommonFunctionScript.SetCrownIcon(m_CrownIcon, m_RankIcon, CSDataCenter.s_instance.m_PVP_Rank);	
	}
	
	private void UpdateRole ()
	{
		PacketRoleInfo roleInfo = CSDataCenter.s_instance.GetRoleById(CSDataCenter.s_instance.m_PVP_Role);
		// When the PVP role is not found, for example none chosen yet, the first owned role's art
		// is shown tinted black and without a level.
		if (roleInfo == null)
		{
			roleInfo = CSDataCenter.s_instance.GetFirstRole();
			m_RoleIcon.color = Color.black;
			m_RoleLv.text = string.Empty;
		}
		else
		{
			m_RoleIcon.color = Color.white;
			m_RoleLv.text = Localization.Get("LvText")+roleInfo.LV;
		}			
			
		m_RoleIcon.spriteName = "head_"+roleInfo.RoleID;
		m_RoleBG.spriteName = "bar_"+roleInfo.RoleID;		
	}
	
	public void UpdateCoin ()
	{
		m_Coin_PVP.text = CSDataCenter.m_PKHallRoad.Coin_PVP.ToString();	
	}
		
	private void FixedUpdate ()
	{
		// The countdown runs only while attempts remain and ends at m_PVP_Time plus
		// s_PVP_RecoveryTime; with recovery 600, m_PVP_Time 1000 and now 1300, 300 is left and the
		// info shows, while at now 1700 the result is negative and it hides.
		if (CSDataCenter.s_instance.m_PVP_Times > 0)
		{
			long LeftTime = CSDataCenter.s_PVP_RecoveryTime + CSDataCenter.s_instance.m_PVP_Time - CSDataCenter.s_instance.GetNowTime();
			if (LeftTime > 0)
			{				
				string text = CSCommonFunctionScript.TimeLongToString(LeftTime, 2);	
				m_Times_ResetCDTime.text = text;
				m_Times_ResetCD_Info.gameObject.SetActive(true);
			}
			else
			{
				m_Times_ResetCD_Info.gameObject.SetActive(false);
			}
		}		
	}
	
	public void ClickSettingRole ()
	{
		CSTutorialManager.Instance.Click (float.MaxValue);

		CSUIsManager.s_LoadChildUI("InterfacePVP_SettingRole");
	}
		
	public void Click_Refresh ()
	{
		CSDatabase.CSCostData data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_CD, true);

        int cost = data.m_Cost;
		// Opens the IAP prompt instead of the confirm dialog when virtual coins cannot cover the
		// current reset cost, e.g. 30 coins against a cost of 50 gives -20.
		if (CSDataCenter.m_PKHallRoad.Coin_Virtual - cost < 0)
		{
			CSUIsManager.s_Load_Ask_IAP();
			
			return;
		}
	
		string text = GetMessageText(1);
		
		// Nothing is sent until the dialog is confirmed, which calls Click_RefreshOK.
		CSMessageChoose.s_instance.OnMessageDisplay(text, Click_RefreshOK, null, true, 140, string.Empty, string.Empty);		
	}
	
	private void Click_RefreshOK ()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable jsonObject = null;
		// Offline, a local reply is built: coin is the current cost, next_coin the cost at the
		// next refresh count or 0 when the table has none, refresh_pvp_times the count plus one,
		// and pvp_flag the current time multiplied by 1000.
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			CSDatabase.CSCostData data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_CD, true);
			jsonObject = new Hashtable();
			jsonObject.Add("res","0");
			jsonObject.Add("coin", data.m_Cost);
			CSDatabase.CSCost cost = CSDatabase.instance.GetCost(CSDatabase.CostType.PVP_CD);
			data = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.PVP_CD, cost.m_Times+1, true);
			if (data != null)
			{		
				jsonObject.Add("next_coin", data.m_Cost);
			}
			else
			{
				jsonObject.Add("next_coin", 0);
			}
			jsonObject.Add("refresh_pvp_times", cost.m_Times+1);
			jsonObject.Add("pvp_flag",CSDataCenter.s_instance.GetNowTime()*1000);			
		}		
		
		RefreshPvPCoolDownC2S.Send(jsonObject);
	}
	
	public void RefreshCDTime (int Error, CSRespondData.PvpResetCDTime ResultData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (Error == 0)
		{
			// The charged amount comes from the reply, not from the local cost table.
			CSDataCenter.m_PKHallRoad.Coin_Virtual -= ResultData.coin;
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnPurchase ("RefreshPvPCoolDown", ResultData.coin,1);	
			}
			// m_PVP_Time is derived from the reply's pvp_flag minus the current time; FixedUpdate
			// and ClickBattle read it for the countdown.
			CSDataCenter.s_instance.m_PVP_Time = ResultData.pvp_flag - CSDataCenter.s_instance.GetNowTime();
			// The refresh count from the reply is stored before UpdateCost re-reads both cost
			// labels.
			CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_CD, ResultData.refresh_pvp_times);

			UpdateCost();
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RefreshPvPCoolDown_"+Error), 3f);
		}
	}	
	
	public void Click_BuyTimes  ()
	{
		CSDatabase.CSCostData data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_Times, true);
		
		int cost = data.m_Cost;
		if (CSDataCenter.m_PKHallRoad.Coin_Virtual - cost < 0)
		{
			CSUIsManager.s_Load_Ask_IAP();
			
			return;
		}
	
		string text = GetMessageText(2);
		
		CSMessageChoose.s_instance.OnMessageDisplay(text, Click_BuyTimesOK, null, true, 140, string.Empty, string.Empty);
	}
	
	private void Click_BuyTimesOK ()
	{
		CSDatabase.CSCost cost = CSDatabase.instance.GetCost(CSDatabase.CostType.PVP_Times);
		
		// The VIP level caps purchases: with m_BuyPvpTimes 5 and 5 already bought the difference
		// is 0, so the full message shows and nothing is sent.
		if (CSDataCenter.s_instance.m_VIP.m_BuyPvpTimes - cost.m_Times <= 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3f);	
			
			return;
		}
		
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable jsonObject = null;
		// Offline reply: the current cost, one attempt, the next cost or 0, and the purchase count
		// plus one.
		if (CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			CSDatabase.CSCostData data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_Times, true);
			jsonObject = new Hashtable();
			jsonObject.Add("res","0");
			jsonObject.Add("coin", data.m_Cost);
			jsonObject.Add("pvp_times", 1);
			data = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.PVP_Times, cost.m_Times+1, true);
			if (data != null)
			{		
				jsonObject.Add("next_coin", data.m_Cost);
			}			
			else
			{
				jsonObject.Add("next_coin", 0);
			}
			jsonObject.Add("buy_pvp_times", cost.m_Times+1);
		}		
		
		BuyPvPTimesC2S.Send(jsonObject);
	}
	
	public void BuyPvpTimesOK (int Error, CSRespondData.PvpBuyTimes ResultData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (Error == 0)
		{			
			CSDataCenter.m_PKHallRoad.Coin_Virtual -= ResultData.coin;
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnPurchase ("BuyPvPTimes", ResultData.coin,1);	
			}
			// Attempts grow by the reply's pvp_times; UpdateTimes then switches from the buy group
			// to the reset group once the count is above 0.
			CSDataCenter.s_instance.m_PVP_Times += ResultData.pvp_times;
			UpdateTimes();
			
			CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_Times, ResultData.buy_pvp_times);
			
			UpdateCost();
	
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyPvPTimes_"+Error), 3f);
		}			
	}		
	
	public void Click_Rank ()
	{
		CSUIsManager.s_LoadChildUI("InterfacePVP_Rank");
	}
	
	public void ClickBattleLog ()
	{
		m_LogNote.gameObject.SetActive(false);
		CSUIsManager.s_LoadChildUI("InterfacePVP_Log");	
	}
	
	public void ClickExchange ()
	{
		CSInterfaceStore.s_StoreType = StoreType.PVP;
		
		CSUIsManager.s_LoadChildUI("InterfaceStore");
	}
			
	private void UpdateCost ()
	{
		CSDatabase.CSCostData data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_Times, true);
		m_Times_BuyTimes_Cost.text = data.m_Cost.ToString();

		data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_CD, true);
		m_Times_ResetCD_Cost.text = data.m_Cost.ToString();
	}
	
	public void UpdateTimes ()
	{
		// With attempts left the reset-cooldown group shows, with none the buy group; the label
		// reads count over maximum, e.g. "3/5".
		if (CSDataCenter.s_instance.m_PVP_Times > 0)
		{
			m_Times_ResetCD.gameObject.SetActive(true);
			m_Times_BuyTimes.gameObject.SetActive(false);
			
			
		}
		else
		{
			m_Times_ResetCD.gameObject.SetActive(false);
			m_Times_BuyTimes.gameObject.SetActive(true);
		}
		m_Times_ResetCDTimes.text = CSDataCenter.s_instance.m_PVP_Times.ToString()
			+ "/"
			+ CSDataCenter.s_PVP_TimesMax.ToString();
	}
	
	public bool ClickBattle (CSPVP_PlayerData Data)
	{
		if (CSDataCenter.s_instance.m_PVP_Times > 0)
		{
			// Same countdown as FixedUpdate: a positive remainder blocks the fight and offers a
			// cooldown reset (prompt type 1), and no attempts left offers buying more (type 2).
			if (CSDataCenter.s_PVP_RecoveryTime + CSDataCenter.s_instance.m_PVP_Time - CSDataCenter.s_instance.GetNowTime() > 0)
			{
				ShowMessage(1);
				return false;
			}
			
			// m_Data must be set here, because InitBattleUI reads it when it runs 0.2 seconds
			// later.
			m_Data = Data;
			
			CSInterfaceBattleLoading.s_instance.SetVisible(true);
			
			Invoke ("InitBattleUI", 0.2f);
			return true;
		}
		else
		{
			ShowMessage(2);
			return false;
		}					
	}
	
	private void InitBattleUI ()
	{
		// The chapter is looked up with the opponent's role ID as the NPC ID under the PVP chapter
		// type.
		CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoByNpcId(m_Data.m_PvpOpponentData.roleId.ToString(), CSDatabase.CSChapterType.PVP);	
	
		CSDatabase.NpcInfo npcInfo = CSPVP_NPC.ParseNpcData(m_Data);
		
		CSGameManager.s_PVP_Opponent = m_Data;
		
		// CSGameManager calls LoadBodyOK through this callback, which loads "InterfaceFighting" as
		// the main UI.
		CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
		
		CSGameManager.s_FightingNpcInfo = npcInfo;
	}
	
	private void LoadBodyOK ()
	{
		CSUIsManager.s_LoadMainUI("InterfaceFighting", "InterfacePVP");		
	}
		
	private void ShowMessage (int Type)
	{
		// Stored so MessageClickOK performs the matching action when the dialog is confirmed.
		m_MessageType = Type;
		string text;
		string t;
		
		if (m_MessageType == 1)
		{
			t = Localization.Get("PVP_ResetCDTimeNote");
		}
		else
		{
			t = Localization.Get("PVP_BuyTimesNote");
		}
		
		// The note is wrapped in CSMessage.s_Color and "[-]", the colour start and end markup of
		// NGUI labels.
		text = CSMessage.s_Color+t+"[-]";
		
		text += "\n" + GetMessageText(m_MessageType);
		
		CSMessageChoose.s_instance.OnMessageDisplay(text, MessageClickOK, null, true, 140, string.Empty, string.Empty);	
	}
	
	private string GetMessageText (int Type)
	{
		CSDatabase.CSCostData data;
		CSDatabase.CSCost cost;
		
		string text;
		
		if (Type == 1)
		{
			data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_CD, true);
			cost = CSDatabase.instance.GetCost(CSDatabase.CostType.PVP_CD);
			
			text = Localization.Get("Mes_BuyPvpCDTime");
		}
		else
		{
			data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_Times, true);
			cost = CSDatabase.instance.GetCost(CSDatabase.CostType.PVP_Times);
			
			text = Localization.Get("Mes_BuyPvpTimes");
		}
		
		// Replace changes every "##" present so far; the second line is appended afterwards so its
		// own "##" takes the count in the next Replace; for buying with 5 allowed and 2 bought it
		// shows "3/5".
		text = text.Replace("##", CSMessage.s_Color+data.m_Cost.ToString()+"[-]"); 				
		
		if (Type == 1)
		{
			text += "\n("+Localization.Get("Mes_ResetTimes")+")";			
			
			return text.Replace("##", CSMessage.s_Color+cost.m_Times+"[-]");						
		}
		else
		{
			text += "\n("+Localization.Get("Mes_BuyTimes")+")";
			
			int num = CSDataCenter.s_instance.m_VIP.m_BuyPvpTimes - cost.m_Times;
			
			return text.Replace("##", CSMessage.s_Color+num+"/"+CSDataCenter.s_instance.m_VIP.m_BuyPvpTimes+"[-]");						
		}			
	}
	
	public void MessageClickOK ()
	{
		// Coins, and for buying also the VIP limit, are checked again at confirm time before the
		// matching request method runs.
		if (m_MessageType == 1)
		{
			CSDatabase.CSCostData data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_CD, true);
			if (CSDataCenter.m_PKHallRoad.Coin_Virtual - data.m_Cost < 0)
			{
				CSUIsManager.s_Load_Ask_IAP();			
				return;
			}
	
			Click_RefreshOK ();
		}
		else
		{
			CSDatabase.CSCostData data = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_Times, true);
			if (CSDataCenter.m_PKHallRoad.Coin_Virtual - data.m_Cost < 0)
			{
				CSUIsManager.s_Load_Ask_IAP();
				
				return;
			}
			
			CSDatabase.CSCost cost = CSDatabase.instance.GetCost(CSDatabase.CostType.PVP_Times);
			if (CSDataCenter.s_instance.m_VIP.m_BuyPvpTimes - cost.m_Times <= 0)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3f);	
				
				return;
			}
			
			Click_BuyTimesOK ();
		}							
	}
	
	private void HideBattleLoading ()
	{
		CSInterfaceBattleLoading.s_instance.SetVisible(false);
		if (CSTutorialManager.Instance.IsInTutorial())
		{
			CSTutorialManager.Instance.DoTutorial();	
		}
	}
			
	public CSPVP_PlayerEquip NewEquipData (string ID)
	{
		// An unknown ID still yields an entry that carries only the ID, with default level,
		// quality and buff fields.
		CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(ID);
		CSPVP_PlayerEquip equip = new CSPVP_PlayerEquip();
		if (inventoryInfo != null)
		{
			equip.m_Lv = inventoryInfo.m_lv;
			equip.m_Quality = inventoryInfo.Quality;
			equip.m_BuffSlot = inventoryInfo.m_BuffSlot;
			equip.m_BuffProperty = inventoryInfo.m_BuffProperty;
		}
		equip.m_ID = ID;
		return equip;
	}	
	
	private void IconPress ()
	{
		if (CSDataCenter.s_instance.m_PVP_Role != string.Empty)
		{
			// Builds the player's own PVP card from the chosen role, with base properties,
			// equipment properties and equip additions summed into one value.
			CSPVP_PlayerData playerData = new CSPVP_PlayerData();
			playerData.m_RoleRank = CSDataCenter.s_instance.m_PVP_Rank;
			PacketRoleInfo roleInfo = CSDataCenter.s_instance.GetRoleById(CSDataCenter.s_instance.m_PVP_Role);		
			playerData.m_RoleLv = roleInfo.LV;
			playerData.m_RoleID = roleInfo.RoleID;
			playerData.m_RoleName = CSDataCenter.m_PKHallRoad.Name;
			playerData.m_Win = CSDataCenter.s_instance.m_PVP_Win;
			CSPropertyValue value = CSDataCenter.GetRolePropertyValue(roleInfo);
			CSPropertyValue equipValue = CSDataCenter.GetRoleEquipPropertyValue(roleInfo);
			value.Add(equipValue);
			CSPropertyValue additionValue = CSDataCenter.GetEquipAddition(roleInfo.EquipIn);
			value.Add(additionValue);		
			playerData.m_PropertyValue = value;
			
			// The six equipment slots EquipIn[0] to EquipIn[5] are copied in order.
			playerData.m_Equip.Add(NewEquipData(roleInfo.EquipIn[0]));
			playerData.m_Equip.Add(NewEquipData(roleInfo.EquipIn[1]));
			playerData.m_Equip.Add(NewEquipData(roleInfo.EquipIn[2]));
			playerData.m_Equip.Add(NewEquipData(roleInfo.EquipIn[3]));
			playerData.m_Equip.Add(NewEquipData(roleInfo.EquipIn[4]));
			playerData.m_Equip.Add(NewEquipData(roleInfo.EquipIn[5]));
			
			// Shown while the icon is pressed; IconRelease hides it.
			CSMessageRolePVP.s_instance.OnMessageDisplay(playerData, new Vector3(-100, 100, 0), false );					
		}
	}
	
	private void IconRelease ()
	{
		CSMessageRolePVP.s_instance.OnMessageHide();	
	}	
}
