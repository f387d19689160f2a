/*
 * Lets the player spend one consumable item plus a general-coin or virtual-coin price to add buff
 * values to a single piece of equipment, or to clear all of its buffs. BringPanel stores the
 * equipment entry, runs Initialization and animates the panel in. Button handlers validate with
 * CheckSendAddBuff or CheckSendClearBuff, then open a confirmation window whose stored action,
 * m_EventCheck, runs on confirm and sends the request. The add and clear reply handlers are
 * attached in OnEnable; a successful add runs a coroutine that animates the results and then
 * writes the reply into the local equipment and coin data. Price lookups index the cost tables by
 * the current count of filled slots.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSPlusBuffPanel : MonoBehaviour
{
	//Panel
	[SerializeField] UIPanel m_panel;
	//prefab
	[SerializeField] GameObject		m_perfabItem;
	//scroll grid
	[SerializeField] GameObject 	m_scrollGrid;
	//SelectObject
	[SerializeField] GameObject 	m_selectObject;
	
	/// <summary>
	/// Describes the selected item; "##" in the localized suffix is replaced by the number of buff
	/// lists the item carries, which is the number of rolls one use makes.
	/// </summary>
	[SerializeField] UILabel	m_content;
	
	/// <summary>
	/// This label and the next show the price of the next slot, taken from the cost table at index
	/// BuffSlot.Count, and are blank when the table has no tier for that index.
	/// </summary>
	[SerializeField] UILabel	m_priceGeneral;
	[SerializeField] UILabel	m_priceVirtual;
	
	/// <summary>
	/// One sprite per possible slot; only the first m_BuffLimit are shown, laid out five to a row
	/// by SetPlusItemPosition.
	/// </summary>
	[SerializeField] UISprite[]	m_plusItem;
	
	/// <summary>
	/// Shown only while an item is selected; the parameter block below is shown only while nothing
	/// is selected.
	/// </summary>
	[SerializeField] GameObject m_informationNote;
	[SerializeField] GameObject m_informationParameter;
	/// <summary>
	/// SetPlusItemParameter writes indices 0 to 7, so this array needs at least eight entries.
	/// </summary>
	[SerializeField] CSUIAttributeValueItem[]	m_parameter;
	
	/// <summary>
	/// Switched between the yellow and grey button sprites by SetCostContent.
	/// </summary>
	[SerializeField] UISprite m_ButtonGeneral;
	[SerializeField] UISprite m_ButtonVirtual;
	
	//Check
	[SerializeField] UIPanel		m_panelCheck;
	[SerializeField] UILabel m_contentCheck;
	
	//CheckCost
	[SerializeField] UIPanel		m_panelCheckCost;
	/// <summary>
	/// Filled from the "PlusBuff_CheckContent" template: text before "##", the price with the first
	/// line after it, then any second line.
	/// </summary>
	[SerializeField] UILabel m_contentCheck1;
	[SerializeField] UILabel m_contentCheck2;
	[SerializeField] UILabel m_contentCheck3;
	[SerializeField] UISprite m_typeCheck;

	//resultPanel
	[SerializeField] UIPanel		m_panelResult;
	/// <summary>
	/// Template for the result rows; CreateResultItem places each clone under this object's parent.
	/// </summary>
	[SerializeField] GameObject		m_perfabResultItem;

	//道具
	private CSDatabase.ItemInfo m_selectItem = null;

	/// <summary>
	/// Equipment being buffed, set by BringPanel before Initialization; the methods below read it
	/// directly, so it must be assigned before any of them run.
	/// </summary>
	private CSDatabase.InventoryInfo m_inventoryInfo = null;

	//一般金幣價格
	private CSDatabase.CSCost	m_costGeneral = null;
	//虛擬金幣價格
	private CSDatabase.CSCost	m_costVirtual = null;
	//詢問視窗-事件
	private Action	m_EventCheck = null;
	//道具藍表
	private List<CSItemObject> m_listItemObject = new List<CSItemObject>();
	//Result藍表
	private List<CSPlusBuffResultItem> m_listResult = new List<CSPlusBuffResultItem>();

	/// <summary>
	/// True only when both cost tables have at least one tier and the database lists at least one
	/// item with buff properties.
	/// </summary>
	public static bool CanShow
	{
		get
		{
			//有價格設定
			if(CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffGeneral).m_Value.Count == 0)
			{
				return false;
			}
			if(CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffVirtual).m_Value.Count == 0)
			{
				return false;
			}
			//有可以加值的item
			if(CSDatabase.instance.GetItemOfBuffProperty().Count == 0)
			{
				return false;
			}
			return true;
		}
	}
	
	/// <summary>
	/// Replies are handled only while the panel is active; DropPanel deactivates it at the end of
	/// its tween, which runs OnDisable and removes both handlers.
	/// </summary>
	void OnEnable()
	{
		addBuffS2C.onRespond += OnRespond_AddBuff;
		clearBuffS2C.onRespond += OnRespond_ClearBuff;
		
	}
	
	void OnDisable()
	{
		addBuffS2C.onRespond -= OnRespond_AddBuff;
		clearBuffS2C.onRespond -= OnRespond_ClearBuff;
	}


	//初始化
	private void Initialization()
	{
		// Hides any confirmation window left open from an earlier visit.
		m_panelCheck.gameObject.SetActive(false);
		m_panelCheckCost.gameObject.SetActive(false);

		// Caches both cost tables. With two slots already filled, m_Value[2] is the price of the
		// next add.
		m_costGeneral = CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffGeneral);
		m_costVirtual = CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffVirtual);

		// Must follow the cost lookups, because SetSelectItem ends in SetCostContent, which reads
		// both cost tables.
		SetSelectItem(null);
		//設置加值欄位 - 位置
		SetPlusItemPosition();
		//設置加值欄位 - 圖片
		SetPlusItemSprite();
		//設置加值欄位 - 數值
		SetPlusItemParameter();
		ShowItemOfBuffProperty();
		//建立結果欄位
		CreateResultItem();
	}

	/// <summary>
	/// Called after a server change: the selection is dropped, slot icons, values and item amounts
	/// are redrawn, and the external equipment-info and inventory views are refreshed. Slot
	/// positions and result rows are not rebuilt.
	/// </summary>
	private void Refresh()
	{
		SetSelectItem(null);
		//設置加值欄位 - 圖片
		SetPlusItemSprite();
		//設置加值欄位 - 數值
		SetPlusItemParameter();
		ShowItemOfBuffProperty();
		CSUIEquipInfoPanel.instance.RefreshInfo(m_inventoryInfo, true);
		CSUIInventory.instance.RefreshEquipInfo();
	}

	public void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
	{
		// Activating first runs OnEnable, so the reply handlers are attached before any request
		// can be sent; alpha 0 makes the fade start from invisible.
		gameObject.SetActive(true);
		m_panel.alpha = 0.0f;

		m_inventoryInfo = inventoryInfo;
		//初始化
		Initialization();
		
		//透明度
		HOTween.Kill(m_panel);
		// Fades alpha to 1 over 0.5 s; the false flag makes the target absolute rather than
		// relative.
		HOTween.To(m_panel, 0.5f, new TweenParms()
		           .Prop("alpha", 1.0f,false)
		           .Ease (EaseType.Linear)
		           .AutoKill(true));
		
		//滑入效果
		m_panel.transform.localPosition = new Vector3(270,0,0);
		// Killing the transform tween also stops an unfinished DropPanel slide, so its completion
		// callback does not deactivate a panel that is being reopened.
		HOTween.Kill(m_panel.transform);
		// Slides from x = 270 to x = -765 in 0.5 s; EaseInOutBack overshoots slightly at both
		// ends.
		HOTween.To(m_panel.transform, 0.5f, new TweenParms()
		           .Prop("localPosition", new Vector3(-765,0,0),false)
		           .Ease (EaseType.EaseInOutBack)
		           .AutoKill(true));
	}

	/// <summary>
	/// Reverses BringPanel: fades out, slides back to x = 270 and deactivates the object only when
	/// the slide completes.
	/// </summary>
	public void DropPanel()
	{
		//透明度
		HOTween.Kill(m_panel);
		HOTween.To(m_panel, 0.5f, new TweenParms()
		           .Prop("alpha", 0,false)
		           .Ease (EaseType.Linear)
		           .AutoKill(true));
		
		//滑入效果
		HOTween.Kill(m_panel.transform);
		HOTween.To(m_panel.transform, 0.5f, new TweenParms()
		           .Prop("localPosition", new Vector3(270,0,0),false)
		           .Ease (EaseType.EaseInOutBack)
		           .OnComplete(delegate()
				{
					gameObject.SetActive(false);
				})
		           .AutoKill(true));
	}

	//=========================================================
	//按鈕-清除加值
	//=========================================================
	private void OnClearClick()
	{
		if(CheckSendClearBuff())
		{
			string str = Localization.Get("PlusBuff_CheckClear");
			// "##" in the localized question is replaced with the equipment name.
			str = str.Replace("##", m_inventoryInfo.m_name);
			ShowCheckContent(str,SendClearBuff);
		}
	}

	//檢查可否發送清除訊息
	private bool CheckSendClearBuff()
	{
		// Clearing needs loaded equipment and at least one filled slot; the 3 passed with each
		// message is the same value every display call here uses.
		if(m_inventoryInfo == null)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_EquipInfoNull"),3);
			return false;
		}
		
		if(m_inventoryInfo.m_BuffSlot.Count <= 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_SlotCountZero"),3);
			return false;
		}
		return true;
	}
	
	//發送清除訊息
	private void SendClearBuff()
	{
		// The wait indicator stays up until OnRespond_ClearBuff hides it.
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable option = null;
		// Without a connection, the option table carries "res" = 0 as a local success result;
		// online it stays null.
		if(CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			option = new Hashtable();
			option.Add("res",0);
		}
		clearBuffC2S.Send(m_inventoryInfo.m_id, option);
	}

	//=========================================================
	//接收回應-清除加值
	//=========================================================
	private void OnRespond_ClearBuff(int res)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		// A nonzero result selects the localized key "clearBuff_" plus the code (5 gives
		// "clearBuff_5") and leaves local data untouched.
		if(res != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("clearBuff_" + res.ToString()), 3);
			return;
		}
		// On success the local slots and buff values are reset so the views match the server
		// without fetching the equipment again.
		m_inventoryInfo.m_BuffSlot.Clear ();
		m_inventoryInfo.m_BuffProperty.init();
		Refresh ();
	}

	//=========================================================
	//按鈕-一般金幣加值
	//=========================================================
	private void OnCoinGeneralClick()
	{
		// Checked here so the player gets a message; CheckSendAddBuff returns false silently when
		// nothing is selected.
		if(m_selectItem == null)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_SelectNull"),3);
			return;
		}

		if(CheckSendAddBuff(0))
		{
			// The index is in range because CheckSendAddBuff(0) has just confirmed the table holds
			// a tier for the current slot count; the lambda defers SendAddBuff(0) until the player
			// confirms.
			ShowCheckContent(m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost, "UI_Icon_Coin",0.4f,
				()=>{SendAddBuff (0);});
		}
	}

	//=========================================================
	//按鈕-虛擬金幣加值
	//=========================================================
	private void OnCoinVirtualClick()
	{
		if(m_selectItem == null)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_SelectNull"),3);
			return;
		}
		
		if(CheckSendAddBuff(1))
		{
			// Same as the general-coin path, with the cash icon at scale 0.3 and coin type 1.
			ShowCheckContent(m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost, "UI_Icon_Cash",0.3f,
				()=>{SendAddBuff (1);});
		}
	}

	//檢查加值請求能否送出
	private bool CheckSendAddBuff(int coinType, bool showLog = true)
	{
		// Checks run in order: selection, item amount, slot limit, ownership, then the tier and
		// balance of the chosen currency. SetCostContent calls this with showLog false to grey the
		// buttons without messages; a coin type other than 0 or 1 skips the price checks.
		if(m_selectItem == null)
		{
			return false;
		}
		if(m_selectItem.Amount <= 0)
		{
			if(showLog)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_SelectAmount"),3);
			}
			return false;
		}
		// m_BuffLimit caps the slots separately from the cost tables; running out of tiers below
		// is a second cap.
		if(m_inventoryInfo.m_BuffSlot.Count >= m_inventoryInfo.m_BuffLimit)
		{
			if(showLog)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_AmountLimit"),3);
			}
			return false;
		}
		//判斷該裝備是否可以加值
		if(!m_inventoryInfo.m_currentOwn)
		{
			if(showLog)
			{
				// Uses the same key that a server result of 1017 would show in OnRespond_AddBuff.
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("addBuff_1017"),3);
			}
			return false;
		}
		if(coinType == 0)
		{
			// No tier for the next slot means no price exists, so the add is refused without a
			// message.
			if(m_costGeneral.m_Value.Count <= m_inventoryInfo.m_BuffSlot.Count)
			{
				//表示加值已達上限
				return false;
			}
			// Example: with one slot filled, tier 1 costing 500 and Coin_General at 400, this
			// returns false.
			if(m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost > CSDataCenter.m_PKHallRoad.Coin_General)
			{
				//金幣不足
				if(showLog)
				{
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_CoinNotEnough"),3);
				}
				return false;
			}
		}
		if(coinType == 1)
		{
			if(m_costVirtual.m_Value.Count <= m_inventoryInfo.m_BuffSlot.Count)
			{
				//表示加值已達上限
				return false;
			}
			if(m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost > CSDataCenter.m_PKHallRoad.Coin_Virtual)
			{
				//金幣不足
				if(showLog)
				{
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_CoinNotEnough"),3);
				}
				return false;
			}
		}
		return true;
	}


	//發送添加屬性請求
	private void SendAddBuff(int type)
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		Hashtable option = null;
		// Offline, the reply the server would send is built here: res, coin balances, buff totals
		// and buff_course holding each roll per property.
		if(CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			option = new Hashtable();
			option.Add("res",0);

			int cost_general = 0;
			int cost_virtual = 0;
			// Only the chosen currency is charged. Type 1 with a tier cost of 50 and Coin_Virtual
			// at 120 gives coin[1] = 70, while coin[0] stays equal to Coin_General.
			switch(type)
			{
			case 0:
				cost_general = m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost;
				break;

			case 1:
				cost_virtual = m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost;
				break;
			}
			// Order is general, virtual, PVP, elite, matching data.coin[0] to data.coin[3] in
			// ShowResultPanel.
			ArrayList coin = new ArrayList();
			coin.Add(CSDataCenter.m_PKHallRoad.Coin_General - cost_general);
			coin.Add(CSDataCenter.m_PKHallRoad.Coin_Virtual - cost_virtual);
			coin.Add(CSDataCenter.m_PKHallRoad.Coin_PVP);
			coin.Add(CSDataCenter.m_PKHallRoad.Coin_Elite);
			option.Add("coin", coin);

			Hashtable buff = new Hashtable();
			Hashtable buff_course = new Hashtable();
			//裝備上的屬性
			if(m_inventoryInfo.m_BuffProperty.Jab != 0){buff.Add("1",m_inventoryInfo.m_BuffProperty.Jab);}
			// With the line above and those below, copies each nonzero existing property into buff
			// under its string code, so the rolls are added on top of current totals.
			if(m_inventoryInfo.m_BuffProperty.Hook != 0){buff.Add("2",m_inventoryInfo.m_BuffProperty.Hook);}
			if(m_inventoryInfo.m_BuffProperty.Upper != 0){buff.Add("3",m_inventoryInfo.m_BuffProperty.Upper);}
			if(m_inventoryInfo.m_BuffProperty.Spirit != 0){buff.Add("4",m_inventoryInfo.m_BuffProperty.Spirit);}
			if(m_inventoryInfo.m_BuffProperty.Vigor != 0){buff.Add("5",m_inventoryInfo.m_BuffProperty.Vigor);}
			if(m_inventoryInfo.m_BuffProperty.Defense_Jab != 0){buff.Add("6",m_inventoryInfo.m_BuffProperty.Defense_Jab);}
			if(m_inventoryInfo.m_BuffProperty.Defense_Hook != 0){buff.Add("7",m_inventoryInfo.m_BuffProperty.Defense_Hook);}
			if(m_inventoryInfo.m_BuffProperty.Defense_Upper != 0){buff.Add("8",m_inventoryInfo.m_BuffProperty.Defense_Upper);}
			if(m_inventoryInfo.m_BuffProperty.Speed_Jab != 0){buff.Add("11",m_inventoryInfo.m_BuffProperty.Speed_Jab);}
			if(m_inventoryInfo.m_BuffProperty.Speed_Hook != 0){buff.Add("12",m_inventoryInfo.m_BuffProperty.Speed_Hook);}
			if(m_inventoryInfo.m_BuffProperty.Speed_Upper != 0){buff.Add("13",m_inventoryInfo.m_BuffProperty.Speed_Upper);}
			if(m_inventoryInfo.m_BuffProperty.CritLV != 0){buff.Add("21",m_inventoryInfo.m_BuffProperty.CritLV);}
			if(m_inventoryInfo.m_BuffProperty.BloodReply != 0){buff.Add("22",m_inventoryInfo.m_BuffProperty.BloodReply);}
			if(m_inventoryInfo.m_BuffProperty.CritDamage != 0){buff.Add("23",m_inventoryInfo.m_BuffProperty.CritDamage);}
			if(m_inventoryInfo.m_BuffProperty.BloodAddition != 0){buff.Add("24",m_inventoryInfo.m_BuffProperty.BloodAddition);}
			//添加屬性

			foreach (List<int> list in m_selectItem.m_BuffProperty) 
			{
				// Each of the item's buff lists gives one roll: a random code from that list
				// (integer Range excludes the upper bound, so index runs 0 to Count - 1) plus a
				// random amount.
				int index = UnityEngine.Random.Range (0, list.Count);
				int amount = 0;
				switch(type)
				{
				case 0:
					//一般加值
					amount = UnityEngine.Random.Range(1, 31);
					break;
				case 1:
					//進階加值(進階加值，乘以20為最低增幅)
					amount = UnityEngine.Random.Range(20, 31);
					break;
				}

				string code = list[index].ToString();
				// Two lists can pick the same code, and the amounts then add up. Existing Jab 10
				// with rolls 5 and 12 ends at 27 in buff, while buff_course holds [5, 12] without
				// the existing value.
				if(!buff.ContainsKey(code))
				{
					buff.Add(code, amount);
					
					Debug.Log ("buff:{"+code+":"+amount+"}");
				}
				else
				{
					// Hashtable values are boxed, so the current total is read back through
					// ToString and int.Parse.
					int nowNumber = int.Parse(buff[code].ToString());
					buff[code] = nowNumber + amount;
					
					Debug.Log ("buff:{"+code+":"+nowNumber+"+"+amount+"}");
				}
				//加值過程
				if(!buff_course.ContainsKey(code))
				{
					ArrayList array = new ArrayList();
					array.Add (amount);
					buff_course.Add(code, array);
				}
				else
				{
					ArrayList array = (ArrayList)buff_course[code];
					array.Add (amount);
					buff_course[code] = array;
				}
			}
			option.Add ("buff", buff);
			option.Add ("buff_course", buff_course);
		}
		
		// Online, option is null and the server decides the result; offline, option carries the
		// simulated result built above.
		addBuffC2S.Send(m_inventoryInfo.m_id, m_selectItem.m_id, type, option);
	}

	/// OnRespond-增加Buff
	private void OnRespond_AddBuff(int res, CSRespondData.AddBuffData data)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(res != 0)
		{
			// A nonzero result shows the localized key "addBuff_" plus the code; no coins, slots
			// or items change locally.
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("addBuff_" + res.ToString()), 3);
			return;
		}
		// Started by name, which passes data as the coroutine's single argument.
		StartCoroutine ("ShowResultPanel",data);
	}

	//執行加值結果的動畫
	private IEnumerator ShowResultPanel(CSRespondData.AddBuffData data)
	{
		// Hides every row, then runs one ShowResultItem call per round. effectMax starts at 1 to
		// force the first call, which returns the longest roll list and so fixes the number of
		// rounds.
		m_panelResult.gameObject.SetActive(true);
		for(int i = 0;i < m_listResult.Count;i++)
		{
			m_listResult[i].gameObject.SetActive(false);
		}
		int	effectCount 	= 0;
		int effectMax = 1;
		while(effectMax > effectCount)
		{
			//顯示結果
			effectMax = ShowResultItem(effectCount ,data.course);

			effectCount++;
			//等待時間
			yield return new WaitForSeconds((data.course.Count -1)*0.25f);
		}

		if(data.coin[0] != CSDataCenter.m_PKHallRoad.Coin_General)
		{
			CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost);
		}
		if(data.coin[1] != CSDataCenter.m_PKHallRoad.Coin_Virtual)
		{
			CSUIJumpOutNumberPanel.ShowVirtualCoin(-m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost);
			//TalkData
			if(CSTalkingData.s_instance != null)
			{
				// Only virtual-coin spending is reported, and only when that instance exists.
				CSTalkingData.s_instance.OnPurchase("AddBuff", m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost, 1);
			}
		}
		//送出加值數值的道具扣除
		CSDatabase.instance.SetItemData(m_selectItem.m_id, -1);

		// The server's values replace those ShowResultItem added up locally during the animation.
		m_inventoryInfo.m_BuffProperty = data.prop;
		// Adding the slot moves every later price lookup to the next tier.
		m_inventoryInfo.m_BuffSlot.Add(m_selectItem.m_id);
		CSDataCenter.m_PKHallRoad.Coin_General = data.coin[0];
		CSDataCenter.m_PKHallRoad.Coin_Virtual = data.coin[1];
		CSDataCenter.m_PKHallRoad.Coin_PVP = data.coin[2];
		CSDataCenter.m_PKHallRoad.Coin_Elite = data.coin[3];
		
		// Clears the selection, then refreshes the slots, values, item amounts and button states
		// from the updated data.
		Refresh ();
	}

	//設置被選taim
	private void SetSelectItem(CSItemObject itemObject)
	{
		if(itemObject != null)
		{
			// Item data comes from the database by the clicked object's id, not from the object
			// itself.
			m_selectItem = CSDatabase.instance.GetItemInfoById(itemObject.m_Info.m_id);
			//設置選取圖片
			m_selectObject.transform.parent = itemObject.transform;
			m_selectObject.transform.localScale = Vector3.one;
			m_selectObject.transform.localPosition = Vector3.zero;
			//設置資訊
			m_content.text = "[FFC800]" + m_selectItem.m_name + "[-]" + Localization.Get("PlusBuff_Item");
			m_content.text = m_content.text.Replace("##", m_selectItem.m_BuffProperty.Count.ToString());
		}
		else
		{
			m_selectItem = null;
		}
		// The marker and note appear only with a selection; the parameter block appears only
		// without one.
		m_selectObject.gameObject.SetActive(m_selectItem != null);
		m_informationNote.SetActive(m_selectItem != null);
		m_informationParameter.SetActive(m_selectItem == null);
		//設置金額偁
		SetCostContent();
	}
	
	//設置數值訊息
	private void SetPlusItemParameter()
	{
		// Shows eight properties; the defense, speed and BloodAddition values are not displayed
		// here.
		m_parameter[0].ShowIcon(CSDatabase.PropertyCode.Jab, m_inventoryInfo.m_BuffProperty.Jab, 0 ,true);
		m_parameter[1].ShowIcon(CSDatabase.PropertyCode.Hook, m_inventoryInfo.m_BuffProperty.Hook, 0 ,true);
		m_parameter[2].ShowIcon(CSDatabase.PropertyCode.Upper, m_inventoryInfo.m_BuffProperty.Upper, 0 ,true);
		m_parameter[3].ShowIcon(CSDatabase.PropertyCode.Spirit, m_inventoryInfo.m_BuffProperty.Spirit, 0 ,true);
		m_parameter[4].ShowIcon(CSDatabase.PropertyCode.Vigor, m_inventoryInfo.m_BuffProperty.Vigor, 0 ,true);
		m_parameter[5].ShowIcon(CSDatabase.PropertyCode.CritLV, m_inventoryInfo.m_BuffProperty.CritLV, 0 ,true);
		m_parameter[6].ShowIcon(CSDatabase.PropertyCode.CritDamage, m_inventoryInfo.m_BuffProperty.CritDamage, 0 ,true);
		m_parameter[7].ShowIcon(CSDatabase.PropertyCode.BloodReply, m_inventoryInfo.m_BuffProperty.BloodReply, 0 ,true);	
	}

	//設置加值欄位 - 位置
	private void SetPlusItemPosition()
	{
		// Example: limit 3 gives spacing 450 / 4 = 112.5, so x = -112.5, 0, 112.5 and y = -3.
		// Limit 8 caps the row at 5, giving spacing 75, so slot 0 sits at (-150, 27) and slot 5 at
		// (-150, -33).
		int plusItemCount = m_inventoryInfo.m_BuffLimit;
		//一行最多5個
		if(plusItemCount > 5)
		{
			plusItemCount = 5;
		}
		float left = 450.0f/ (plusItemCount + 1);
		float startX = -225.0f;
		float height = -60;
		float startY = 27;
		for(int i = 0;i < m_plusItem.Length;i++)
		{
			//判斷是否顯示該位置?
			m_plusItem[i].gameObject.SetActive(i < m_inventoryInfo.m_BuffLimit);
			//x
			float	posX = ((i%5) + 1) * left + startX;
			//y 每5個換一行
			float  posY = Mathf.FloorToInt(i*0.2f) * height + startY;
			if(m_inventoryInfo.m_BuffLimit <= 5)
			{
				posY = -3;
			}
			//設置欄位的x/y的位置
			m_plusItem[i].transform.localPosition = new Vector3(posX,posY,0);
		}
	}

	//設置欄位的圖片
	private void SetPlusItemSprite()
	{
		//已經加值過的欄位
		for(int i =0 ;i < m_plusItem.Length;i++)
		{
			// Every slot is first reset to the "Null" sprite; filled slots then take the icon of
			// the item id stored in BuffSlot[i], and keep "Null" if that id is not found.
			m_plusItem[i].spriteName = "Null";
			if(m_inventoryInfo.m_BuffSlot.Count > i)
			{
				CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(m_inventoryInfo.m_BuffSlot[i]);
				if(itemInfo != null)
				{
					m_plusItem[i].spriteName = itemInfo.m_icon;
				}
			}
		}
	}



	//產生單位TAIM
	private void ShowItemOfBuffProperty()
	{
		// Existing item objects are reused, and a new one is instantiated only when the list is
		// shorter than the database result. Clicking an item selects it through SetSelectItem.
		List<CSDatabase.ItemInfo> listItemInfo = CSDatabase.instance.GetItemOfBuffProperty();
		for(int i = 0;i < listItemInfo.Count;i++)
		{
			if(m_listItemObject.Count <= i)
			{
				//給予一個實體
				GameObject itemObject = GameObject.Instantiate(m_perfabItem) as GameObject;
				//有實體
				if(itemObject != null)
				{
					//設子物件
					itemObject.transform.parent = m_scrollGrid.transform;
					//初始化
					itemObject.transform.localScale = Vector3.one;

					//範例化
					CSItemObject CSitemObject = itemObject.GetComponent<CSItemObject>() as CSItemObject;
					m_listItemObject.Add(CSitemObject);
				}
			}
			//設置資訊
			m_listItemObject[i].SetData(listItemInfo[i].m_id, listItemInfo[i].Amount, 
			                            (CSItemObject newitemObject)=>{
				SetSelectItem(newitemObject);
			},null,true,false,true);
			//設置字體顏色
			if(listItemInfo[i].Amount > 0)
			{
				// Items with amount 0 are drawn red and dark but stay clickable; CheckSendAddBuff
				// refuses them.
				m_listItemObject[i].SetAmountColot(Color.white);
				//圖片
				m_listItemObject[i].SetPicColot(Color.white);
			}
			else
			{
				m_listItemObject[i].SetAmountColot(Color.red);
				//圖片
				m_listItemObject[i].SetPicColot(Color.black);
			}
		}
	}

	//=========================================================
	//詢問視窗-初始化事件
	//=========================================================
	private void ShowCheckContent(string text, Action clickEnter)
	{
		//詢問視窗
		m_panelCheck.gameObject.SetActive(true);
		//金額視窗
		m_panelCheckCost.gameObject.SetActive(false);

		// Shows only the plain question window and stores the action that confirming will run.
		m_contentCheck.text = text;
		m_EventCheck = clickEnter;
	}
	
	//=========================================================
	//金額視窗-初始化事件
	//=========================================================
	private void ShowCheckContent(int value, string spriteName, float scale ,Action clickEnter)
	{
		string[] str = Localization.Get("PlusBuff_CheckContent").Split(new string[] { "##" }, System.StringSplitOptions.None);
		if(str.Length >= 2)
		{
			//詢問視窗
			m_panelCheck.gameObject.SetActive(false);
			//金額視窗
			m_panelCheckCost.gameObject.SetActive(true);
			
			string[] strArray = str[1].Split(new string[] { "\n" }, System.StringSplitOptions.None);
			
			m_contentCheck1.text = str[0];
			m_contentCheck2.text = CSMessage.s_Color + value.ToString() + " [-]" + strArray[0];
			if(strArray.Length > 1)
			{
				m_contentCheck3.text = strArray[1];
			}
			else
			{
				m_contentCheck3.text = string.Empty;
			}
			m_EventCheck = clickEnter;
			m_typeCheck.spriteName = spriteName;
			// Callers pass 0.4 for the coin icon and 0.3 for the cash icon.
			m_typeCheck.transform.localScale = Vector3.one * scale;
		}
		
	}
	
	//=========================================================
	//按鈕-詢問視窗確定
	//=========================================================
	private void OnCheckClick()
	{
		//取消視窗
		m_panelCheck.gameObject.SetActive(false);
		// m_EventCheck is not cleared after it runs; it holds the last action until
		// ShowCheckContent replaces it.
		m_panelCheckCost.gameObject.SetActive(false);
		//執行方法
		if(m_EventCheck != null)
		{
			m_EventCheck();
		}
	}
	
	//=========================================================
	//按鈕-詢問視窗取消
	//=========================================================
	private void OnCanelClick()
	{
		//取消視窗
		m_panelCheck.gameObject.SetActive(false);
		// Closes both windows without running the stored action.
		m_panelCheckCost.gameObject.SetActive(false);
	}

	//建立結果欄位
	private void CreateResultItem()
	{
		//建立結果欄位
		for(int i = 0;i < 15;i++)
		{
			//給予一個實體
			GameObject itemObject = GameObject.Instantiate(m_perfabResultItem) as GameObject;
			//有實體
			if(itemObject != null)
			{
				//設子物件
				itemObject.transform.parent = m_perfabResultItem.transform.parent.transform;
				//設初始化
				itemObject.transform.localScale = Vector3.one;

				// Rows are stacked 60 units apart from y = 110, so row 0 is at 110, row 1 at 50
				// and row 14 at -730.
				itemObject.transform.localPosition = new Vector3(0.0f, 110-(i*60), 0.0f);

				CSPlusBuffResultItem CSitemObject = itemObject.GetComponent<CSPlusBuffResultItem>() as CSPlusBuffResultItem;
				
				m_listResult.Add(CSitemObject);
			}
		}
	}

	//=========================================================
	//顯示結果欄位
	//effectCount -> 第幾次顯示特效
	//result-> 每次加值結果
	//=========================================================
	private int ShowResultItem( int effectCount , Dictionary<int, List<float>> result)
	{
		// For round effectCount, adds each code's roll at that index to the local buff values to
		// produce before and after numbers. Example: Jab 10 with rolls [5, 12] shows 10 to 15 in
		// round 0 and 15 to 27 in round 1. Round 0 fills rows in dictionary order; later rounds
		// update the active row with the same code.
		int	 max = 0;
		int num = 0;
		foreach( KeyValuePair<int, List<float>> buff in result)
		{
			CSDatabase.PropertyCode code = (CSDatabase.PropertyCode)buff.Key;

			if(max < buff.Value.Count)
			{
				max = buff.Value.Count;
			}
			//次數
			if(buff.Value.Count > effectCount)
			{
				//數值
				float defVal = buff.Value[effectCount];
				float amount = buff.Value[effectCount];
				switch(code)
				{
				case CSDatabase.PropertyCode.Jab: 			defVal = m_inventoryInfo.m_BuffProperty.Jab;
					m_inventoryInfo.m_BuffProperty.Jab += amount;break;
				case CSDatabase.PropertyCode.Hook:		 	defVal = m_inventoryInfo.m_BuffProperty.Hook;
					m_inventoryInfo.m_BuffProperty.Hook += amount;break;
				case CSDatabase.PropertyCode.Upper: 		defVal = m_inventoryInfo.m_BuffProperty.Upper;
					m_inventoryInfo.m_BuffProperty.Upper += amount;break;
				case CSDatabase.PropertyCode.Spirit: 		defVal = m_inventoryInfo.m_BuffProperty.Spirit;
					m_inventoryInfo.m_BuffProperty.Spirit += amount;break;
				case CSDatabase.PropertyCode.Vigor: 		defVal = m_inventoryInfo.m_BuffProperty.Vigor;
					m_inventoryInfo.m_BuffProperty.Vigor += amount;break;
				case CSDatabase.PropertyCode.Defense_Jab:	defVal = m_inventoryInfo.m_BuffProperty.Defense_Jab;
					m_inventoryInfo.m_BuffProperty.Defense_Jab += amount;break;
				case CSDatabase.PropertyCode.Defense_Hook:	defVal = m_inventoryInfo.m_BuffProperty.Defense_Hook;
					m_inventoryInfo.m_BuffProperty.Defense_Hook += amount;break;
				case CSDatabase.PropertyCode.Defense_Upper: defVal = m_inventoryInfo.m_BuffProperty.Defense_Upper;
					m_inventoryInfo.m_BuffProperty.Defense_Upper += amount;break;
				case CSDatabase.PropertyCode.Speed_Jab: 	defVal = m_inventoryInfo.m_BuffProperty.Speed_Jab;
					m_inventoryInfo.m_BuffProperty.Speed_Jab += amount;break;
				case CSDatabase.PropertyCode.Speed_Hook: 	defVal = m_inventoryInfo.m_BuffProperty.Speed_Hook;
					m_inventoryInfo.m_BuffProperty.Speed_Hook += amount;break;
				case CSDatabase.PropertyCode.Speed_Upper: 	defVal = m_inventoryInfo.m_BuffProperty.Speed_Upper;
					m_inventoryInfo.m_BuffProperty.Speed_Upper += amount;break;
				case CSDatabase.PropertyCode.CritLV: 	defVal = m_inventoryInfo.m_BuffProperty.CritLV;
					m_inventoryInfo.m_BuffProperty.CritLV += amount;break;
				case CSDatabase.PropertyCode.CritDamage: 	defVal = m_inventoryInfo.m_BuffProperty.CritDamage;
					m_inventoryInfo.m_BuffProperty.CritDamage += amount;break;
				case CSDatabase.PropertyCode.BloodReply: 	defVal = m_inventoryInfo.m_BuffProperty.BloodReply;
					m_inventoryInfo.m_BuffProperty.BloodReply += amount;break;
				case CSDatabase.PropertyCode.BloodAddition: 	defVal = m_inventoryInfo.m_BuffProperty.BloodAddition;
					m_inventoryInfo.m_BuffProperty.BloodAddition += amount;break;
				}
				//基本表格顯示資訊
				if(effectCount == 0)
				{
					//設置資料
					m_listResult[num].Initialization(num, code, defVal, defVal + amount);
					//加1
					num += 1;
				}
				else
				{
					//全部顯示已經顯示出來的
					foreach(CSPlusBuffResultItem item in m_listResult)
					{
						//判斷object是否顯示 且項目是否一樣
						if(item.m_Code == code && item.gameObject.activeSelf)
						{
							//設置資料
							item.Initialization(num,code, defVal,defVal + amount);
							// Only the first active row with a matching code is updated.
							break;
						}
					}
				}
			}
		}
		// The longest roll list, which is the number of rounds ShowResultPanel runs.
		return max;
	}

	//設置金額
	private void SetCostContent()
	{
		//一般金幣
		if(m_costGeneral.m_Value.Count > m_inventoryInfo.m_BuffSlot.Count)
		{
			// Price of the next slot's tier; blank when the table has no tier for it.
			m_priceGeneral.text = m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost.ToString();
		}
		else
		{
			m_priceGeneral.text = string.Empty;
		}
		//虛擬金幣
		if(m_costVirtual.m_Value.Count > m_inventoryInfo.m_BuffSlot.Count)
		{
			m_priceVirtual.text = m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost.ToString();
		}
		else
		{
			m_priceVirtual.text = string.Empty;
		}

		//一般金幣按紐是否亮
		if(CheckSendAddBuff(0, false))
		{
			m_ButtonGeneral.spriteName = "pillbutton_yellow";
		}
		else
		{
			m_ButtonGeneral.spriteName = "pillbutton_grey";
		}
		//虛擬金幣按紐是否亮
		if(CheckSendAddBuff(1, false))
		{
			m_ButtonVirtual.spriteName = "pillbutton_yellow";
		}
		else
		{
			m_ButtonVirtual.spriteName = "pillbutton_grey";
		}
	}

	//=========================================================
	//按鈕-點擊詳細經驗結果視窗-確認
	//=========================================================
	private void OnResultEnterClick()
	{
		// Only hides the result window; the equipment and coin data were already written at the
		// end of ShowResultPanel.
		m_panelResult.gameObject.SetActive(false);
	}
}
