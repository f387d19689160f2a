/*
 * AP recovery dialog with two ways to gain action points: use an AP item or buy AP with virtual
 * coin. OnMessageDisplay fills the labels from the item data, the cost table and the VIP purchase
 * limit. ClickUse and ClickBuy check local limits, show a waiting indicator and send a request,
 * building a simulated response locally when offline. The response handlers, subscribed only while
 * the component is enabled, hide the indicator, update AP, coin and counts, show a message and run
 * the stored callback once.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSMessageChooseAP : MonoBehaviour
{
	public static CSMessageChooseAP s_instance;
	public UIPanel m_Panel;
	public CSItemObject m_ItemObject;
	public UILabel m_BuyTimes;
	public UILabel m_ItemAmount;
	public UILabel m_BuyAdd;
	public UILabel m_ItemAdd;
	public UILabel m_BuyCost;
	private CSDatabase.ItemInfo m_ItemInfo;
	private Action m_UseCallback;
	private string m_ColorItemAdd;
	private string m_ColorItemAmount;
	private string m_ColorBuyAdd;
	private string m_ColorBuyAmount;

	private void Awake()
	{
		CSMessageChooseAP.s_instance = this;
		// Each label's inspector colour is cached as a BBCode prefix so rebuilt text keeps that
		// colour.
		this.m_ColorItemAdd = CSColor.GetBBCode(this.m_ItemAdd.color);
		this.m_ColorItemAmount = CSColor.GetBBCode(this.m_ItemAmount.color);
		this.m_ColorBuyAdd = CSColor.GetBBCode(this.m_BuyAdd.color);
		this.m_ColorBuyAmount = CSColor.GetBBCode(this.m_BuyTimes.color);
	}

	private void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable means these handlers run only
		// while the component is enabled.
		UseItemS2C.onRespond += this.UseItemResponse;
		BuyAPS2C.onRespond += this.RecoveryAPOK;
	}

	private void OnDisable()
	{
		UseItemS2C.onRespond -= this.UseItemResponse;
		BuyAPS2C.onRespond -= this.RecoveryAPOK;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public void OnMessageDisplay(Action UseCallback)
	{
		base.gameObject.SetActive(true);
		CSUIsManager.s_SetChildList(base.gameObject, true);
		this.m_ItemInfo = CSDatabase.instance.GetApIem();
		this.m_UseCallback = UseCallback;
		var itemAp = 0;
		var itemAmount = 0;
		// Without an AP item, both the gain and the owned amount show 0.
		if (this.m_ItemInfo != null)
		{
			this.m_ItemObject.gameObject.SetActive(true);
			this.m_ItemObject.SetData(this.m_ItemInfo.m_id, 0, null, null, false, false, true);
			itemAp = this.m_ItemInfo.m_effectValue;
			itemAmount = this.m_ItemInfo.Amount;
		}
		else
		{
			this.m_ItemObject.gameObject.SetActive(false);
		}
		var colorCode = "[FFB900]";
		var text = Localization.Get("MessageApAdd");
		// Each template's "##" is replaced by the value in the highlight colour, and the whole
		// text is wrapped in the label's colour.
		text = text.Replace("##", colorCode + itemAp + "[-]");
		this.m_ItemAdd.text = this.m_ColorItemAdd + text + "[-]";
		text = Localization.Get("OwnAcccessoryCount");
		text = text.Replace("##", colorCode + itemAmount + "[-]");
		this.m_ItemAmount.text = this.m_ColorItemAmount + text + "[-]";
		var csCostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyAP, true);
		this.m_BuyCost.text = csCostData.m_Cost.ToString();
		var cost = CSDatabase.instance.GetCost(CSDatabase.CostType.BuyAP);
		text = Localization.Get("MessageApAdd");
		text = text.Replace("##", colorCode + csCostData.m_Value + "[-]");
		this.m_BuyAdd.text = this.m_ColorBuyAdd + text + "[-]";
		text = "(" + Localization.Get("Mes_BuyTimes") + ")";
		// Remaining purchases are the VIP limit minus purchases so far; for example, a limit of 5
		// with 2 used shows "3/5".
		var timesLeft = CSDataCenter.s_instance.m_VIP.m_BuyApTimes - cost.m_Times;
		text = text.Replace("##", colorCode + timesLeft + "/" + CSDataCenter.s_instance.m_VIP.m_BuyApTimes + "[-]");
		this.m_BuyTimes.text = this.m_ColorBuyAmount + text + "[-]";
	}

	private void Close()
	{
		this.CloseFinish();
	}

	public void CloseFinish()
	{
		this.m_Panel.gameObject.SetActive(false);
		CSUIsManager.s_SetChildList(base.gameObject, false);
	}

	public void ClickBuy()
	{
		var csCostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyAP, true);
		// Coin is checked first, so a player short of coin gets the purchase prompt even when no
		// purchases remain.
		if (CSDataCenter.m_PKHallRoad.Coin_Virtual - csCostData.m_Cost < 0)
		{
			CSUIsManager.s_Load_Ask_IAP(null);
		}
		else
		{
			var cost = CSDatabase.instance.GetCost(CSDatabase.CostType.BuyAP);
			if (CSDataCenter.s_instance.m_VIP.m_BuyApTimes - cost.m_Times <= 0)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3f);
			}
			else
			{
				CSMessageWaitServer.s_instance.SetVisible(true);
				Hashtable data = null;
				// Offline, the request carries a locally built response; when connected, data
				// stays null.
				if (!CSNetworkManager.s_NowNetwork.m_Connection)
				{
					data = new Hashtable();
					data.Add("res", "0");
					data.Add("coin", csCostData.m_Cost);
					data.Add("ap", csCostData.m_Value);
					// The last AP add time is multiplied by 1000 before sending.
					data.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000L);
					// next_coin is taken from the cost entry at the next purchase index.
					csCostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ChangeCoin, cost.m_Times + 1, true);
					data.Add("next_coin", csCostData.m_Cost);
					// The purchase count goes up by one; for example, 2 earlier purchases send 3.
					data.Add("buy_ap_times", cost.m_Times + 1);
				}
				BuyAPC2S.Send(data);
			}
		}
	}

	private void RecoveryAPOK(int Error, CSRespondData.BuyAP CostData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (Error != 0)
		{
			// The failure text is looked up by error code; for example, code 5 reads "BuyAP_5".
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyAP_" + Error), 3f);
		}
		else
		{
			this.Close();
			// AP, add time and coin are updated from the response values, not from the cost table.
			CSDataCenter.m_PKHallRoad.AP += CostData.ap;
			CSDataCenter.m_PKHallRoad.APLastAddTime = CostData.ap_time;
			CSDataCenter.m_PKHallRoad.Coin_Virtual -= CostData.coin;
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnPurchase("BuyAP", CostData.coin, 1);
			}
			// The purchase count is taken from the response so the remaining-times display stays
			// in step.
			CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyAP, CostData.buy_ap_times);
			var text = Localization.Get("Message_RecoveryAP");
			text = text.Replace("##", CSMessage.s_Color + CostData.ap + "[-]");
			CSMessageDisplay.s_instance.OnMessageDisplay(text, 3f);
			if (this.m_UseCallback != null)
			{
				this.m_UseCallback();
				this.m_UseCallback = null;
			}
		}
	}

	public void ClickUse()
	{
		// No item data, or an amount of zero, shows the not-enough message with its placeholder
		// removed.
		if (this.m_ItemInfo == null || this.m_ItemInfo.Amount <= 0)
		{
			var text = Localization.Get("Message_NotEnough");
			text = text.Replace("##", string.Empty);
			CSMessageDisplay.s_instance.OnMessageDisplay(text, 3f);
		}
		else
		{
			CSMessageWaitServer.s_instance.SetVisible(true);
			if (CSNetworkManager.s_NowNetwork.m_Connection)
			{
				UseItemC2S.Send(m_ItemInfo.m_id, 1, string.Empty, null);
			}
			else
			{
				Hashtable pseudo = new Hashtable();
				pseudo.Add("res", 0);
				pseudo.Add("id", this.m_ItemInfo.m_id);
				pseudo.Add("amount", 1);
				UseItemC2S.Send(this.m_ItemInfo.m_id, 1, string.Empty, pseudo);
			}
		}
	}

	private void UseItemResponse(int error, Hashtable parameter)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (error == 0)
		{
			this.Close();
			// Amount and AP are updated locally from the item's effect value, not from the
			// response parameters.
			this.m_ItemInfo.Amount--;
			CSDataCenter.m_PKHallRoad.AP += this.m_ItemInfo.m_effectValue;
			var text = Localization.Get("Message_RecoveryAP");
			text = text.Replace("##", CSMessage.s_Color + this.m_ItemInfo.m_effectValue + "[-]");
			CSMessageDisplay.s_instance.OnMessageDisplay(text, 3f);
			if (this.m_UseCallback != null)
			{
				this.m_UseCallback();
				this.m_UseCallback = null;
			}
		}
		else if (error == 1002 || error == 1003 || error == 1015 || error == 1022)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("UseItem_" + error), 3f);
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3f);
		}
	}

	public void ClickCancel()
	{
		this.Close();
	}
}
