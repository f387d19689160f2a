/*
 * Runs the sign-in reward panel. Init lays out the days in rows of six from CSDataCenter's sign-in
 * data and scrolls to the current row. If a claim is open, it sends it by itself after half a
 * second. The server answer adds one to the signed-in count, plays the day's claim animation, and
 * then PlayGetFinish adds the reward to the player data and opens the reward message. The close
 * button is hidden while a claim is open, except when the claim fails or there is no day to claim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

public class CSInterfaceSignInReward : MonoBehaviour
{
	/// <summary>
	/// The height in units of one row of days, used for both row placement and the scroll offset.
	/// </summary>
	private static int s_Height = 140;

	/// <summary>
	/// The number of days in one row; each row is a group prefab.
	/// </summary>
	private static int s_DayGroupCount = 6;

	public static CSInterfaceSignInReward s_instance;

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private GameObject m_CloseBtn;

	[SerializeField]
	private UILabel m_Title;

	[SerializeField]
	private UILabel m_AccCount;

	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private UIScrollView m_ItemScrollView;

	[SerializeField]
	private CSInterfaceSignInRewardMessage m_InterfaceSignInRewardMessage;

	[SerializeField]
	private GameObject m_ItemObjectPrefab;

	private Color m_Color;

	private List<CSInterfaceSignInRewardGroup> m_DayGroup = new List<CSInterfaceSignInRewardGroup>();

	private CSRespondData.SignInData m_SignInData;

	public CSInterfaceSignInReward()
	{
	}

	private void Awake()
	{
		CSInterfaceSignInReward.s_instance = this;
	}

	private void Clear()
	{
		foreach (CSInterfaceSignInRewardGroup group in this.m_DayGroup)
		{
			UnityEngine.Object.Destroy(group.gameObject);
		}
		this.m_DayGroup.Clear();
	}

	public void ClickClose()
	{
		CSMessageItem.s_instance.OnMessageHide();
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new TweenDelegate.TweenCallback(this.CloseFinish), true);
	}

	/// <summary>
	/// Sends the sign-in claim. When offline it passes a result table with tomorrow's reward taken
	/// from the next day to claim.
	/// </summary>
	public void ClickGet()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable pseudo = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			Hashtable reward = new Hashtable();
			reward.Add("id", this.GetTodayItem(1).m_ItemID);
			reward.Add("amount", this.GetTodayItem(1).m_ItemAmount);
			pseudo = new Hashtable();
			pseudo.Add("res", "0");
			pseudo.Add("reward", reward);
		}
		DoSigninC2S.Send(pseudo);
	}

	/// <summary>
	/// Destroys the panel and then unloads assets that are no longer used.
	/// </summary>
	public void CloseFinish()
	{
		UnityEngine.Object.Destroy(base.gameObject);
		CSUIsManager.s_SetChildList(base.gameObject, false);
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Finds the cell whose index is the signed-in count plus AddValue. 1 finds the next day to
	/// claim; 0, after the count is raised, finds the day just claimed. Returns null if no cell has
	/// that index.
	/// </summary>
	private CSInterfaceSignInRewadDay GetTodayItem(int AddValue)
	{
		foreach (CSInterfaceSignInRewardGroup group in this.m_DayGroup)
		{
			CSInterfaceSignInRewadDay[] days = group.m_DayItem;
			for (int i = 0; i < days.Length; i++)
			{
				CSInterfaceSignInRewadDay day = days[i];
				if (day.m_Index == CSDataCenter.s_instance.m_AccSignIn + AddValue)
				{
					return day;
				}
			}
		}
		return null;
	}

	public void Init()
	{
		this.m_InterfaceSignInRewardMessage.CloseFinish();
		this.Clear();
		DateTime startTime = CSCommonFunctionScript.GetTime(CSDataCenter.s_instance.m_SignInStartTime);
		DateTime endTime = CSCommonFunctionScript.GetTime(CSDataCenter.s_instance.m_SignInEndTime);
		string title = Localization.Get("SignInRewardTitle");
		title = title.Replace("##", string.Concat(new string[] { startTime.Month.ToString(), ".", startTime.Day.ToString(), "~", endTime.Month.ToString(), ".", endTime.Day.ToString(), " " }));
		this.m_Title.text = title;
		ArrayList signInData = CSDataCenter.s_instance.GetSignInData();
		// Row count is rounded up: 30 days give (30 - 1) / 6 + 1 = 5 rows.
		int groupCount = (signInData.Count - 1) / CSInterfaceSignInReward.s_DayGroupCount + 1;
		// The row holding the next day: with 13 days signed in, (13 + 1 - 1) / 6 + 1 = 3.
		int currentGroup = (CSDataCenter.s_instance.m_AccSignIn + 1 - 1) / CSInterfaceSignInReward.s_DayGroupCount + 1;
		int offset = 0;
		// Rows are moved up so the current row is near the top. In row 3 of 5 the shift is 140 ×
		// (3 - 2) = 140. In the last row, row 5, it is 140 × (5 - 3) = 280.
		if (currentGroup > 2)
		{
			offset = (currentGroup != groupCount ? CSInterfaceSignInReward.s_Height * (currentGroup - 2) : CSInterfaceSignInReward.s_Height * (groupCount - 3));
		}
		foreach (CSRespondData.SignInData dayReward in signInData)
		{
			// Indexes start at 1: day 7 gives row 1, slot 0, and day 12 gives row 1, slot 5.
			int groupIndex = (dayReward.index - 1) / CSInterfaceSignInReward.s_DayGroupCount;
			int dayIndex = (dayReward.index - 1) % CSInterfaceSignInReward.s_DayGroupCount;
			// A row is made when its first day comes up, so the data must come in index order from
			// day 1, or m_DayGroup[groupIndex] will not exist yet.
			if (dayIndex == 0)
			{
				GameObject groupObject = UnityEngine.Object.Instantiate<GameObject>(this.m_ItemPrefab, Vector3.zero, Quaternion.identity);
				groupObject.transform.parent = this.m_ItemScrollView.transform;
				groupObject.transform.localScale = Vector3.one;
				groupObject.transform.localPosition = new Vector3(0f, -CSInterfaceSignInReward.s_Height * groupIndex + offset, 0f);
				CSInterfaceSignInRewardGroup group = groupObject.gameObject.GetComponentInChildren<CSInterfaceSignInRewardGroup>();
				this.m_DayGroup.Add(group);
			}
			this.m_DayGroup[groupIndex].m_DayItem[dayIndex].SetData(this.m_ItemObjectPrefab, dayReward.index, dayReward.id, dayReward.amount);
		}
		this.UpdateCloseButton();
		this.UpdateCount();
		if (CSDataCenter.s_instance.m_SignInCanGet)
		{
			CSInterfaceSignInRewadDay todayItem = this.GetTodayItem(1);
			if (todayItem != null)
			{
				// Claims by itself after half a second if there is a day to claim; if the data has
				// no such day, only the close button is offered.
				base.Invoke("ClickGet", 0.5f);
			}
			else
			{
				this.m_CloseBtn.gameObject.SetActive(true);
			}
		}
	}

	private void Start()
	{
		// Keeps the count label's colour from the scene before UpdateCount sets the label to
		// white.
		this.m_Color = this.m_AccCount.color;
		this.Init();
	}

	private void OnDestroy()
	{
		CSInterfaceSignInReward.s_instance = null;
		if (!CSGameApplication.isQuitting)
		{
			// Passes null to OverItem unless the app is quitting.
			CSMessageItem.s_instance.OverItem(null);
		}
	}

	private void OnDisable()
	{
		DoSigninS2C.onRespond -= new Action<int, CSRespondData.SignInData>(this.OnSignInS2CRewardRspond);
	}

	private void OnEnable()
	{
		DoSigninS2C.onRespond += new Action<int, CSRespondData.SignInData>(this.OnSignInS2CRewardRspond);
	}

	private void OnSignInS2CRewardRspond(int error, CSRespondData.SignInData result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (error != 0)
		{
			// On failure, the close button is shown so the player can leave, and the error message
			// key is "DoSignin_" plus the code.
			this.m_CloseBtn.gameObject.SetActive(true);
			string[] keyParts = new string[] { "DoSignin_", null };
			keyParts[1] = error.ToString();
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get(string.Concat(keyParts)), 3f);
			return;
		}
		this.m_SignInData = result;
		CSDataCenter dataCenter = CSDataCenter.s_instance;
		// The count is raised before GetTodayItem(0), so that call finds the day just claimed.
		dataCenter.m_AccSignIn = dataCenter.m_AccSignIn + 1;
		CSDataCenter.s_instance.m_SignInCanGet = false;
		if (CSInterfaceLobby.s_instance != null)
		{
			CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.SIGNIN_REWARD, CSDataCenter.s_instance.m_SignInCanGet);
		}
		this.GetTodayItem(0).ClickGet(new Action(this.PlayGetFinish));
	}

	public void PlayGetFinish()
	{
		this.UpdateCloseButton();
		this.UpdateCount();
		// gcoin, pcoin and vcoin are added to the coin totals; any other id is stored as an item.
		// Only vcoin is also reported to CSTalkingData.
		if (this.m_SignInData.id == "gcoin")
		{
			CSDataCenter.m_PKHallRoad.Coin_General = CSDataCenter.m_PKHallRoad.Coin_General + this.m_SignInData.amount;
		}
		else if (this.m_SignInData.id != "vcoin")
		{
			if (this.m_SignInData.id == "pcoin")
			{
				CSDataCenter.m_PKHallRoad.Coin_PVP = CSDataCenter.m_PKHallRoad.Coin_PVP + this.m_SignInData.amount;
			}
			else
			{
				CSDatabase.instance.SetItemData(this.m_SignInData.id, this.m_SignInData.amount);
			}
		}
		else
		{
			CSDataCenter.m_PKHallRoad.Coin_Virtual = CSDataCenter.m_PKHallRoad.Coin_Virtual + this.m_SignInData.amount;
			if (CSTalkingData.s_instance != null && this.m_SignInData.amount > 0)
			{
				CSTalkingData.s_instance.OnReward("DoSignin", this.m_SignInData.amount);
			}
		}
		CSDatabase.RewardInfo rewardInfo = CSDatabase.NewRewardInfo(this.m_SignInData.id, this.m_SignInData.amount, this.m_SignInData.original_id, this.m_SignInData.original_amount);
		this.m_InterfaceSignInRewardMessage.ShowReward(rewardInfo);
	}

	public void UpdateCloseButton()
	{
		this.m_CloseBtn.gameObject.SetActive(!CSDataCenter.s_instance.m_SignInCanGet);
	}

	private void UpdateCount()
	{
		// The label is set to white and the saved colour is put into the text instead, with the
		// count put in place of "##".
		this.m_AccCount.color = Color.white;
		string countText = Localization.Get("AccSignInReward");
		countText = countText.Replace("##", string.Concat(CSMessage.s_Color, CSDataCenter.s_instance.m_AccSignIn.ToString(), "[-]"));
		this.m_AccCount.text = string.Concat(CSColor.GetBBCode(this.m_Color), countText, "[-]");
	}
}
