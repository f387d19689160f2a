/*
 * Runs the code-redemption panel: the player types a code, it is sent to the server, and the
 * answer adds the reward to the local player data and lays out one reward item per gain. The panel
 * listens for the server answer only while it is enabled. ClickExchange clears the items from the
 * last exchange, then DoExchange sends the code. CodeRedemptioResult adds the coins, items and
 * level data, then ShowReward builds the item row. When there is no network connection, the send
 * is given a response table built on the spot instead of null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

public class CSInterfaceSettingExchange2 : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_Panel;

	/// <summary>
	/// Reward item objects made by ShowReward; Clear destroys them, and their count sets where the
	/// next item goes.
	/// </summary>
	private ArrayList m_DataList = new ArrayList();

	[SerializeField]
	private GameObject m_ExchangeResult;

	[SerializeField]
	private UIInput m_ExchangeInput;

	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private UIScrollView m_ItemScrollView;

	public CSInterfaceSettingExchange2()
	{
	}

	/// <summary>
	/// Destroys every spawned reward item and hides the result area, so a new exchange starts from
	/// an empty row.
	/// </summary>
	private void Clear()
	{
		foreach (UnityEngine.Object item in this.m_DataList)
		{
			UnityEngine.Object.Destroy(item);
		}
		this.m_DataList.Clear();
		this.m_ExchangeResult.SetActive(false);
	}

	public void ClickCancel()
	{
		CSMessageItem.s_instance.OnMessageHide();
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new TweenDelegate.TweenCallback(this.Hide), true);
	}

	public void ClickExchange()
	{
		CSMessageItem.s_instance.OnMessageHide();
		// Only a code that exactly fills the input's character limit is sent; a shorter code shows
		// an error and nothing is sent.
		if (this.m_ExchangeInput.value.Length != this.m_ExchangeInput.characterLimit)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_ExchangeError1"), 3f);
			return;
		}
		this.Clear();
		this.DoExchange();
	}

	/// <summary>
	/// Handles the server answer. A non-zero Error shows a localized message and changes no data. A
	/// zero Error adds the coins, stores the items and refreshes level and AP before showing the
	/// rewards.
	/// </summary>
	public void CodeRedemptioResult(int Error, CSRespondData.CodeRedemptionData Result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			// The message key is the prefix plus the error number, for example error 3 gives
			// "CodeRedemption_3".
			string[] keyParts = new string[] { "CodeRedemption_", null };
			keyParts[1] = Error.ToString();
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get(string.Concat(keyParts)), 3f);
			return;
		}
		this.m_ExchangeResult.SetActive(true);
		this.m_ExchangeInput.value = string.Empty;
		// Coin rewards are added to the current totals, while AP, level and exp further down are
		// replaced with the server's values.
		CSDataCenter.m_PKHallRoad.Coin_General = CSDataCenter.m_PKHallRoad.Coin_General + Result.gcoin;
		CSDataCenter.m_PKHallRoad.Coin_Virtual = CSDataCenter.m_PKHallRoad.Coin_Virtual + Result.vcoin;
		CSDataCenter.m_PKHallRoad.Coin_PVP = CSDataCenter.m_PKHallRoad.Coin_PVP + Result.pcoin;
		CSDataCenter.m_PKHallRoad.Coin_Elite = CSDataCenter.m_PKHallRoad.Coin_Elite + Result.ecoin;
		if (CSTalkingData.s_instance != null && Result.vcoin > 0)
		{
			CSTalkingData.s_instance.OnReward("CodeRedemption", Result.vcoin);
		}
		// Items come first in the displayed list, then exp, gcoin, vcoin, pcoin and AP, each only
		// when it is above zero.
		List<CSDatabase.RewardInfo> rewardInfos = new List<CSDatabase.RewardInfo>();
		foreach (CSRespondData.Reward reward in Result.reward)
		{
			CSDatabase.instance.SetItemData(reward.id, reward.amount);
			rewardInfos.Add(CSDatabase.NewRewardInfo(reward.id, reward.amount, reward.original_id, reward.original_amount));
		}
		if (Result.give_exp > 0)
		{
			rewardInfos.Add(CSDatabase.NewRewardInfo("exp", Result.give_exp, string.Empty, 0));
		}
		if (Result.gcoin > 0)
		{
			rewardInfos.Add(CSDatabase.NewRewardInfo("gcoin", Result.gcoin, string.Empty, 0));
		}
		if (Result.vcoin > 0)
		{
			rewardInfos.Add(CSDatabase.NewRewardInfo("vcoin", Result.vcoin, string.Empty, 0));
		}
		if (Result.pcoin > 0)
		{
			rewardInfos.Add(CSDatabase.NewRewardInfo("pcoin", Result.pcoin, string.Empty, 0));
		}
		if (Result.give_ap > 0)
		{
			rewardInfos.Add(CSDatabase.NewRewardInfo("ap", Result.give_ap, string.Empty, 0));
		}
		// The AP and level from before the update are kept in CSGameManager together with the new
		// level, so that other code can compare them.
		PacketHallRoad hallRoad = CSDataCenter.m_PKHallRoad;
		CSGameManager.s_PKHallRoadApBefore = hallRoad.AP;
		CSGameManager.s_PKHallRoadLevelBefore = hallRoad.LV;
		hallRoad.AP = Result.ap;
		hallRoad.APLastAddTime = Result.ap_time;
		hallRoad.LV = Result.lv;
		hallRoad.Exp = Result.exp;
		CSGameManager.s_PKHallRoadLevelAfter = hallRoad.LV;
		this.ShowReward(rewardInfos);
	}

	/// <summary>
	/// Shows the wait indicator, which CodeRedemptioResult hides again. When offline, it passes a
	/// response table that holds the current level, exp and AP so that those values stay the same.
	/// </summary>
	private void DoExchange()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable pseudo = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList rewards = new ArrayList();
			ArrayList vcoins = new ArrayList();
			vcoins.Add(100);
			vcoins.Add(200);
			vcoins.Add(300);
			vcoins.Add(100);
			pseudo = new Hashtable();
			pseudo.Add("res", 0);
			pseudo.Add("lv", CSDataCenter.m_PKHallRoad.LV);
			pseudo.Add("exp", CSDataCenter.m_PKHallRoad.Exp);
			pseudo.Add("ap", CSDataCenter.m_PKHallRoad.AP);
			// APLastAddTime is multiplied by 1000 here, so the table holds it in a unit a thousand
			// times smaller.
			pseudo.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * (long)1000);
			pseudo.Add("reward", rewards);
			pseudo.Add("vcoin", vcoins);
			pseudo.Add("give_exp", 0);
			pseudo.Add("give_ap", 0);
		}
		CodeRedemptionC2S.Send(this.m_ExchangeInput.value, pseudo);
	}

	private void OnDisable()
	{
		CodeRedemptionS2C.onRespond -= new Action<int, CSRespondData.CodeRedemptionData>(this.CodeRedemptioResult);
	}

	private void OnEnable()
	{
		// The subscription in OnEnable is removed in OnDisable, so a hidden panel does not handle
		// redemption answers.
		CodeRedemptionS2C.onRespond += new Action<int, CSRespondData.CodeRedemptionData>(this.CodeRedemptioResult);
	}

	/// <summary>
	/// Sends a fixed code through the same path as DoExchange, without the length check or Clear
	/// that ClickExchange does first.
	/// </summary>
	public void AddItem()
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable pseudo = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList rewards = new ArrayList();
			ArrayList vcoins = new ArrayList();
			vcoins.Add(100);
			vcoins.Add(200);
			vcoins.Add(300);
			vcoins.Add(100);
			pseudo = new Hashtable();
			pseudo.Add("res", 0);
			pseudo.Add("lv", CSDataCenter.m_PKHallRoad.LV);
			pseudo.Add("exp", CSDataCenter.m_PKHallRoad.Exp);
			pseudo.Add("ap", CSDataCenter.m_PKHallRoad.AP);
			pseudo.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * (long)1000);
			pseudo.Add("reward", rewards);
			pseudo.Add("vcoin", vcoins);
			pseudo.Add("give_exp", 0);
			pseudo.Add("give_ap", 0);
		}
		CodeRedemptionC2S.Send("0103501", pseudo);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	private void ShowReward(List<CSDatabase.RewardInfo> Data)
	{
		foreach (CSDatabase.RewardInfo rewardInfo in Data)
		{
			GameObject item = UnityEngine.Object.Instantiate<GameObject>(this.m_ItemPrefab, Vector3.zero, Quaternion.identity);
			item.transform.parent = this.m_ItemScrollView.transform;
			item.transform.localScale = Vector3.one;
			// Items are placed 105 units apart along x, so the third item (Count 2) goes at x =
			// 210.
			item.transform.localPosition = new Vector3(105 * this.m_DataList.Count, 0f, 0f);
			this.m_DataList.Add(item);
			CSItemObject itemObject = item.gameObject.GetComponentInChildren<CSItemObject>();
			itemObject.ShowNewJigsawNumber(rewardInfo, true, new Action<CSItemObject>(CSMessageItem.s_instance.OverItem));
			itemObject.SetDragEnable(true);
		}
		// Resets the scroll view after the items are added so the row starts in view.
		this.m_ItemScrollView.ResetPosition();
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		// The result area is hidden each time the panel opens, so it only shows after a successful
		// answer.
		this.m_ExchangeResult.SetActive(false);
		this.m_ExchangeInput.defaultText = Localization.Get("Setting_ExchangeNote");
	}
}
