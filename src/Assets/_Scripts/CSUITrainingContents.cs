/*
 * Drives the training screen, which slides in a list of either ability rows or skill rows and
 * shows hint popups for them. It also keeps the training-point label current every frame and sends
 * learn and buy requests. BringPanel must run first: it activates the object, which subscribes the
 * two server-response handlers in OnEnable, and then rebuilds the rows. SendLearnBasePointToServer
 * saves a callback that ConfigurationRolePropResult runs only on success. The buy flow goes
 * OnBuyBasePointClick, then a confirm dialog, then YesBuyBaseTrainingPoint, then
 * BuyBaseTrainPointResponse, which applies the returned coin, points, timer and price fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class CSUITrainingContents : MonoBehaviour 
{
	public static CSUITrainingContents instance{ get; private set;}

	[SerializeField]private GameObject m_trainigItemAbility;
	[SerializeField]private GameObject m_trainigItemSkill;
	[SerializeField]private Transform m_contents;
	[SerializeField]GameObject BaseSkillPointCountingObject;//練功時間累計
	[SerializeField]GameObject BuyBaseSkillPointObject;//雞腿按鈕
	[SerializeField]UILabel m_skillPoints;

	//ListPanel的p參考
	[SerializeField]private UIPanel m_listPanel;
	//ListPanel的ScrollView
	[SerializeField]private UIScrollView m_ListPanelScrollView;
	//起始點
	[SerializeField]private Vector3 m_basePos;
	//選項間距
	[SerializeField]private Vector2 m_offset;

	[SerializeField]private UIPanel m_hints;
	[SerializeField]Transform m_HintsContentTransform;
	[SerializeField]private UILabel m_hintsTitle;
	[SerializeField]private UILabel m_hintsDescription;
	[SerializeField]UILabel m_hintsDescription1;

	/// <summary>
	/// Rows built by the last CreateItems call, kept so the next call can destroy them first.
	/// </summary>
	private List<CSUITrainingItem> m_items = new List<CSUITrainingItem>();
	UIScrollView m_scrollView;
	/// <summary>
	/// Resting position of m_contents, taken in Awake; the slide tweens use it as their endpoint
	/// and offset from it.
	/// </summary>
	private Vector3 m_orgPos;
	
	//練功封包
	CSPropertyValue m_LearnPropertyValue = new CSPropertyValue();
	/// <summary>
	/// Set by each SendLearnBasePointToServer call, so only the most recent callback runs when the
	/// response arrives.
	/// </summary>
	System.Action m_CallLearnPointback; 

	void Awake()
	{
		instance = this;
		m_orgPos = m_contents.localPosition;
		m_scrollView = m_listPanel.GetComponent<UIScrollView>();
		m_hints.gameObject.SetActive(false);
	}

    void Update()
    {
		// Runs every frame so the recovery countdown in the label keeps ticking.
		RefreshSkillPoint();
    }
	
	void OnEnable()
	{
		// Handlers are attached only while the object is active, so a response that arrives after
		// DropPanel has deactivated the panel is not handled here.
		BuyTPS2C.onRespond += BuyBaseTrainPointResponse;
		ConfigurationPtS2C.onRespond += ConfigurationRolePropResult;
	}

	void OnDisable()
	{
		BuyTPS2C.onRespond -= BuyBaseTrainPointResponse;
		ConfigurationPtS2C.onRespond -= ConfigurationRolePropResult;
	}

	void OnDestroy()
	{
		// Passes the static training count to the data center once, then zeroes it so a later
		// instance does not report it again.
		if(CSUITrainingItem.m_TrainBasePointCount > 0)
		{
			CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Training, CSUITrainingItem.m_TrainBasePointCount, CSRoleInteractiveLoc.Null);
			CSUITrainingItem.m_TrainBasePointCount = 0;
		}

		if(instance == this)
		{
			instance = null;
		}
	}

	private void CreateItems(CSUITrainingMenu.TrainingType trainingType)
	{
		foreach(CSUITrainingItem l_item in m_items)
		{
			Destroy(l_item.gameObject);
		}
		m_items.Clear();
		// Asks Unity to release assets left unreferenced after the old rows are destroyed.
		Resources.UnloadUnusedAssets();

		int l_index = 0;
		if(trainingType == CSUITrainingMenu.TrainingType.Ability)
		{
			BaseSkillPointCountingObject.SetActive(true);
			//丟關鍵參數給ITEM
			for(CSDatabase.PropertyCode item = CSDatabase.PropertyCode.Jab; item <= CSDatabase.PropertyCode.Vigor; item++)
			{
				GameObject l_itemObj = Instantiate(m_trainigItemAbility);
				l_itemObj.transform.parent = m_listPanel.transform;
				// Rows stack by index: with m_offset.y = -100, row 2 sits 200 units below
				// m_basePos.y.
				l_itemObj.transform.localPosition = m_basePos + new Vector3(m_offset.x, l_index * m_offset.y, 0.0f);
				l_itemObj.transform.localScale = Vector3.one;
				l_itemObj.name = m_trainigItemAbility.name + item.ToString();
				m_items.Add(l_itemObj.GetComponent<CSUITrainingItem>());
				// m_items[l_index] is the row just added, because l_index always equals the list
				// count before the Add.
				m_items[l_index].Init(item);
				l_index++;
			}
		}
		else
		{
			//某技
			BaseSkillPointCountingObject.SetActive(false);
			foreach (KeyValuePair<string, CSDatabase.SkillInfo> items in CSDatabase.instance.GetSkillTable())
			{
				// Only skills of type 1 get a row, and they are named by their running index
				// rather than by their key.
				if(items.Value.m_type == 1)
				{
					GameObject l_CombatObject = (GameObject)Instantiate(m_trainigItemSkill);
					l_CombatObject.transform.parent = m_listPanel.transform;
					l_CombatObject.transform.localPosition = m_basePos + new Vector3(m_offset.x, l_index * m_offset.y, 0.0f);
					l_CombatObject.transform.localScale = Vector3.one;
					l_CombatObject.name = m_trainigItemSkill.name + l_index.ToString();
					m_items.Add(l_CombatObject.GetComponent<CSUITrainingItem>());
					m_items[l_index].Init(items.Value);
					l_index++;
				}
			}
		}

		m_scrollView.ResetPosition();
	}

	public void ShowHints(string title, string description, float posY, CSDatabase.PropertyCode property)
	{
		//教學中，若為總屬性查看，點任意按鈕前進教學
		if(CSTutorialManager.Instance.GetNowTutorial() != null 
		   && CSTutorialManager.Instance.GetNowTutorial().m_Action == 1)
		{
			CSTutorialManager.Instance.Click();
			CSTutorialManager.Instance.DoTutorial();
		}
		
		m_hints.gameObject.SetActive(true);
		// Positions the popup at the caller's height first, then tweens it horizontally from x 700
		// to 360.
		m_HintsContentTransform.localPosition = new Vector3(m_HintsContentTransform.localPosition.x, posY);
		m_hintsTitle.text = title;
		m_hintsDescription.text = description;
		m_hintsDescription1.text = Localization.Get("Attribute_" + property.ToString());

		// Stops any running show or hide tween, so a hide's OnComplete cannot deactivate a popup
		// that was just shown.
		HOTween.Kill(m_HintsContentTransform);
		m_HintsContentTransform.localPosition = new Vector3(700f, posY);
		HOTween.To(m_HintsContentTransform.transform, 0.5f, new TweenParms()
		               .Prop("localPosition", new Vector3(360f, posY))
		               .Ease(EaseType.EaseOutBack)
		               .AutoKill(true));
	}
	
	public void HideHints()
	{
		//教學中，若為總屬性查看，點任意按鈕前進教學
		if(CSTutorialManager.Instance.GetNowTutorial() != null 
		   && CSTutorialManager.Instance.GetNowTutorial().m_Action == 1)
		{
			CSTutorialManager.Instance.Click();
			CSTutorialManager.Instance.DoTutorial();
		}
		
		HOTween.Kill(m_HintsContentTransform);	
		// Slides back to x 700 and deactivates the panel only after the tween finishes.
		HOTween.To(m_HintsContentTransform.transform, 0.5f, new TweenParms()
		               .Prop("localPosition", new Vector3(700f, m_HintsContentTransform.localPosition.y))
		               .Ease(EaseType.EaseInBack)
		               .OnComplete(()=>
		            {
			m_hints.gameObject.SetActive(false);
		})
		               .AutoKill(true));
	}

	public void RefreshSkillPoint()
	{
		if(CSDataCenter.m_PKHallRoad != null)
		{
			// At or above the VIP cap the label shows "full". Below it, the label shows time to
			// the next point: PT_Time 1000, s_RecoveryPointTime 300 and now 1200 leave 100
			// seconds, formatted by TimeLongToString.
			if(CSDataCenter.m_PKHallRoad.PT_Amount >= CSDataCenter.s_instance.m_VIP.m_TrainingPointMax)
			{
				BuyBaseSkillPointObject.SetActive(true);
				// The point count is wrapped in an NGUI color tag closed by "[-]".
				m_skillPoints.text = Localization.Get("Skill points") + "[39FFFF]" + CSDataCenter.m_PKHallRoad.PT_Amount + "[-]" + Localization.Get("AlreadyFull");

			}
			else
			{
				string l_time = string.Empty;
				l_time = CSCommonFunctionScript.TimeLongToString(
					CSDataCenter.m_PKHallRoad.PT_Time + CSDataCenter.s_RecoveryPointTime - CSDataCenter.s_instance.GetNowTime(), 2);
				
				BuyBaseSkillPointObject.SetActive(true);
				m_skillPoints.text = Localization.Get("Skill points")  + "[39FFFF]" + CSDataCenter.m_PKHallRoad.PT_Amount + "[-](" + l_time + ")";
			}

		}
	}
	
	public void BringPanel(CSUITrainingMenu.TrainingType trainingType)
	{
		this.gameObject.SetActive(true);

		RefreshSkillPoint();

		//建立items
		CreateItems(trainingType);

		//移動面板
		m_contents.localPosition = new Vector3(m_orgPos.x + 650f, m_orgPos.y, m_orgPos.z);
		HOTween.Kill(m_contents);
		HOTween.To(
			m_contents, 0.3f,
			new TweenParms()
			.Prop("localPosition", m_orgPos)
			.Ease(EaseType.Linear)
			.OnComplete(() =>
			            {
				            // After arrival, nudges the scroll view one unit and lets the tutorial
				            // continue.
				            m_ListPanelScrollView.MoveRelative(Vector3.up);

							//教學
							CSTutorialManager.Instance.DoTutorial();

			            })
			.AutoKill(true)
			);
		
	}

	//送出練功封包給Server 
	public void SendLearnBasePointToServer(CSDatabase.PropertyCode propertyCode , System.Action Callback)
	{
		// Shows the waiting overlay until ConfigurationRolePropResult hides it.
		m_CallLearnPointback = Callback;

		CSMessageWaitServer.s_instance.SetVisible(true);
		// Resets the request, then raises exactly one stat by 1. A code not listed in the switch
		// sends the reset value unchanged.
		m_LearnPropertyValue.init();
		switch(propertyCode)
		{
		case CSDatabase.PropertyCode.Jab:
			m_LearnPropertyValue.Jab ++;
			break;
		case CSDatabase.PropertyCode.Hook:
			m_LearnPropertyValue.Hook ++;
			break;
		case CSDatabase.PropertyCode.Upper:
			m_LearnPropertyValue.Upper ++;
			break;
		case CSDatabase.PropertyCode.Spirit:
			m_LearnPropertyValue.Spirit ++;
			break;
		case CSDatabase.PropertyCode.Vigor:
			m_LearnPropertyValue.Vigor ++;
			break;
		case CSDatabase.PropertyCode.Defense_Jab:
			m_LearnPropertyValue.Defense_Jab ++;
			break;
		case CSDatabase.PropertyCode.Defense_Hook:
			m_LearnPropertyValue.Defense_Hook ++;
			break;
		case CSDatabase.PropertyCode.Defense_Upper:
			m_LearnPropertyValue.Defense_Upper ++;
			break;
		}

		Hashtable ht = null;
		// When not connected, a prepared result with res "0" goes with the send; when connected,
		// ht stays null.
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			//服務器的封包
			ht = new Hashtable();
			ht.Add("res","0");
		}
		//上線的封包
		ConfigurationRolePropC2S.Send(m_LearnPropertyValue,ht);
	}

	//Server Response
	public void ConfigurationRolePropResult(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(Error != 0) //錯誤
		{
			// The error code selects the localized message key, e.g. error 3 reads
			// "ConfigurationRoleProp_3".
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ConfigurationRoleProp_"+Error.ToString()),3f);
		}
		else
		{
			m_CallLearnPointback();
		}
	}

	public void DropPanel()
	{
		HOTween.Kill(m_contents);
		HOTween.To(
			m_contents, 0.3f,
			new TweenParms()
			.Prop("localPosition", new Vector3(m_orgPos.x + 650.0f, m_orgPos.y, m_orgPos.z))
			.Ease(EaseType.Linear)
			.OnComplete(() =>
			{
				// Deactivating here also runs OnDisable, which detaches both response handlers.
				this.gameObject.SetActive(false);
			})
			.AutoKill(true)
			);
	}
	
	public void OnHintsClick()
	{
		HideHints();
	}

	public void OnBuyBasePointClick()
	{
		CSDatabase.CSCostData nCost = CSDatabase.instance.GetCostData(CSDatabase.CostType.TrainingPoint, true);
		if(nCost == null)
		{
			return;
		}

		CSDatabase.CSCost c_Cost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);
		if(c_Cost != null)
		{
			// Stops when this VIP level's purchase limit is used up. Otherwise the dialog shows
			// the price and the remaining count: limit 5 with 2 bought shows "3/5".
			if(c_Cost.m_Times >= CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes)
			{
				//次數不夠
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"),3f);
				return;
			}

			string message = Localization.Get("BuyBaseTrainPointAsk");
			message = message.Replace("##", CSMessage.s_Color + nCost.m_Cost.ToString() + "[-]");
			string message2 = "(" + Localization.Get("Mes_BuyTimes") + ")";
			message2 = message2.Replace("##", CSMessage.s_Color + (CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes - c_Cost.m_Times) + "/" 
				                            + CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes + "[-]");
			message += "\n" + message2;
			CSMessageChoose.s_instance.OnMessageDisplay(message, YesBuyBaseTrainingPoint, null, true, 140,string.Empty,string.Empty);
		}
	}
	
	private void YesBuyBaseTrainingPoint()
	{
		CSDatabase.CSCostData nCost = CSDatabase.instance.GetCostData(CSDatabase.CostType.TrainingPoint, true);
		if(nCost == null)
		{
			return;
		}

		// Checks the balance locally before contacting the server.
		if(CSDataCenter.m_PKHallRoad.Coin_Virtual < nCost.m_Cost)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotEnoughVirtualMoney"),3f);
			return;
		}

		CSMessageWaitServer.s_instance.SetVisible(true);
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			int next_coin = 0;
			CSDatabase.CSCost c_Cost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);

			// Works out the price for the next purchase. With 3 tiers: m_Times 1 reads tier 2;
			// m_Times 2 also reads tier 2, the last one; m_Times 3 or more falls back to the
			// current cost.
			next_coin = c_Cost.m_Times + 1 < c_Cost.m_Value.Count ? c_Cost.m_Value[c_Cost.m_Times + 1].m_Cost
													: c_Cost.m_Times >= c_Cost.m_Value.Count ? nCost.m_Cost
													: c_Cost.m_Value[c_Cost.m_Times].m_Cost;

			long tp_time = (long)Time.realtimeSinceStartup - (long)Time.realtimeSinceStartup + CSDataCenter.s_instance.GetNowTime();
			//Server 沒有Player，造假封包
			System.Collections.Hashtable ht = new System.Collections.Hashtable();
			ht.Add("res",(int)0);
			ht.Add("coin",(int)nCost.m_Cost);
			ht.Add("next_coin",(int)next_coin);
			ht.Add("tp",(int)nCost.m_Value);
			// Milliseconds, matching the division by 1000 in BuyBaseTrainPointResponse.
			ht.Add("tp_time",(long)tp_time * 1000);
			ht.Add("buy_tp_times",(int)(c_Cost.m_Times + 1));
			BuyTPC2S.Send(ht);
		}
		else
		{
			BuyTPC2S.Send(null);
		}
	}

	private void BuyBaseTrainPointResponse(int error, Hashtable parameter)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(error != 0)
		{
			// Only 1015 has a localized message; any other code is shown raw.
			if(error == 1015)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTP_"+error.ToString()),3f);
			}
			else
			{
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]",3f);
			}
			return;
		}
		
		if(parameter.Contains("coin"))
		{
			int param = int.Parse(parameter["coin"].ToString());
			// Each field is applied only if present, so a partial response updates only what it
			// carries.
			CSDataCenter.m_PKHallRoad.Coin_Virtual -= param;
			if(CSInterfaceBasicInfo.s_instance != null)
			{
				CSUIJumpOutNumberPanel.ShowVirtualCoin(-param);
			}
			if(CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnPurchase("BuyTP", param, 1);
			}
		}
		if(parameter.Contains("tp"))
		{
			CSDataCenter.m_PKHallRoad.PT_Amount += int.Parse(parameter["tp"].ToString());
			RefreshSkillPoint();
		}
		if(parameter.Contains("tp_time"))
		{
			// The server time arrives in milliseconds and is stored in seconds.
			CSDataCenter.m_PKHallRoad.PT_Time = long.Parse(parameter["tp_time"].ToString()) / 1000;
		}
		
		if(parameter.Contains("next_coin") && parameter.Contains("buy_tp_times"))
		{
			CSDatabase.CSCost c_Cost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);
			if(c_Cost != null)
			{
				c_Cost.m_Times = int.Parse(parameter["buy_tp_times"].ToString());
				int temp = c_Cost.m_Times;
				if(c_Cost.m_Times >= c_Cost.m_Value.Count)//最多次的費用
				{
					// Clamps to the last tier so the index stays in range: with 3 tiers and 5
					// purchases, the new price is written to tier 2.
					temp = c_Cost.m_Value.Count - 1;
				}
				
				c_Cost.m_Value[temp].m_Cost = int.Parse(parameter["next_coin"].ToString());
			}
		}
	}
}
