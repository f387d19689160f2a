/*
 * Runs the coin exchange window. Init reads the exchange cost and the VIP exchange limit, then
 * shows the remaining uses and the price of the next exchange. ClickChange sends a request through
 * GoldFingerC2S. ClickChangeOK is subscribed to GoldFingerS2C.onRespond only while enabled, and it
 * applies the returned amounts to the player's coins. After the result effect ends, PlayEnd
 * re-enables the button and runs Init again for the next exchange.
 */
using System.Collections;
using System;
using UnityEngine;

public class CSInterfaceChangeCoin : MonoBehaviour 
{
	public static CSInterfaceChangeCoin s_instance = null;
	
	public UIPanel m_Panel;
	public UILabel m_Times;

	public UILabel m_Virtual_Value;
	public UILabel m_General_Value;

	public UILabel m_Virtual_Value_R;
	public UILabel m_General_Value_R;
	
	public UILabel m_NowCoinG;
	public UILabel m_NowCoinV;

	public GameObject m_Result;
	public GameObject m_ChangeBtn;
	public GameObject m_Info;
	
	public UILabel m_Combo_Value;
	
	public CSPlayEffect m_Effect_Coin;
	public CSPlayEffect m_Effect_Combo;
	
	CSDatabase.CSCost m_Cost;
	CSDatabase.CSCostData m_CostData;
	Color m_Color;
		
	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		s_instance = null;
	}
	
	void Start()
	{
		// m_Color keeps the label's authored color for the BBCode wrapper that Init builds, so
		// this line must run before the label turns white and before Init.
		m_Color = m_Times.color;
		m_Times.color = Color.white;		
		m_NowCoinV.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
		Init();
		m_Result.SetActive(false);
	}
	
	void OnEnable()
	{
		GoldFingerS2C.onRespond += ClickChangeOK;
	}

	void OnDisable()
	{
		GoldFingerS2C.onRespond -= ClickChangeOK;
	}
	
	public void Init()
	{
		m_Cost = CSDatabase.instance.GetCost(CSDatabase.CostType.ChangeCoin);
		string Times = Localization.Get("ChangeTimes");
		
        // Remaining uses are the VIP limit minus the uses so far. For example, a limit of 5 with 2
        // used gives 3/5, with the 3 in red.
        int AddTimes = (int)CSDataCenter.s_instance.m_VIP.m_ChangeCoinTimes - m_Cost.m_Times;
        Times += " [FF0000]" + AddTimes.ToString() + "[-]/";
        Times +=   CSDataCenter.s_instance.m_VIP.m_ChangeCoinTimes.ToString();
        Times = CSColor.GetBBCode(m_Color) + "(" + Times + ")[-]";
        m_Times.text = Times;

		m_CostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.ChangeCoin, true);		
		// With no uses left, the cost info and the button are hidden, and the value labels keep
		// their earlier text.
		if(AddTimes <= 0)
		{
			m_Info.SetActive(false);
			m_ChangeBtn.SetActive(false);
		}
		else
		{
			m_Virtual_Value.text = m_CostData.m_Cost.ToString();
			m_General_Value.text = m_CostData.m_Value.ToString();
		}
		m_NowCoinG.text = CSDataCenter.m_PKHallRoad.Coin_General.ToString();
	}
	    
    public void ClickClose()
    {
		//关闭窗口之前如果没点"下一步"，那么就先完成
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);

        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
    }

    public void CloseFinish()
    {
        Destroy(this.gameObject);                   
        CSUIsManager.s_SetChildList(this.gameObject, false);

		Resources.UnloadUnusedAssets();
    }

    public void ClickChange()
    {
		// If virtual coin cannot cover the cost, the purchase prompt opens and the tutorial ends
		// instead of a request being sent.
		if(CSDataCenter.m_PKHallRoad.Coin_Virtual - m_CostData.m_Cost < 0)
		{
			CSUIsManager.s_Load_Ask_IAP(null);
			CSTutorialManager.Instance.TutorialEnd(true);
			return;
		}

		//点击页面上面的兑换，可能会有教程，此处对它做删除
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);

		CSMessageWaitServer.s_instance.SetVisible(true);
		
		System.Collections.Hashtable hash = null;
		// Without a connection, a local response table is built; when connected, null is sent. The
		// multiplier is a random integer from 1 to 10, stored times 100. The grant is the base
		// value times that integer, so a base of 1000 with 3 gives 3000.
		if(CSNetworkManager.s_NowNetwork.m_Connection == false)
		{
			hash = new System.Collections.Hashtable();
			hash.Add("res", "0");
			hash.Add("coin", m_CostData.m_Cost);

			CSDatabase.CSCostData _CSCostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ChangeCoin, m_Cost.m_Times + 1, true);
			hash.Add("next_coin", _CSCostData.m_Cost);

			int Value = UnityEngine.Random.Range(1, 11);
			hash.Add("magnification", Value * 100);
			hash.Add("give", m_CostData.m_Value);
			hash.Add("actual_give_gcoin", (m_CostData.m_Value * Value));
			hash.Add("gold_finger_times", m_Cost.m_Times + 1);
		}
        GoldFingerC2S.Send(hash);
    }

    void ClickChangeOK(int Error, CSRespondData.GoldFinger CostData)
    {
		CSMessageWaitServer.s_instance.SetVisible(false);
        // On success, both balances change by the returned amounts, and the stored use count
        // becomes the returned gold_finger_times. The button stays hidden until PlayEnd.
        if(Error == 0)
        {
            m_Virtual_Value_R.text = CostData.coin.ToString();
            m_General_Value_R.text = CostData.actual_give_gcoin.ToString();

            //各种货币2减---------------------
            CSDataCenter.m_PKHallRoad.Coin_Virtual -= CostData.coin;
            m_NowCoinV.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
            
            if(CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnPurchase("GoldFinger", CostData.coin, 1);
            }
            
            CSDataCenter.m_PKHallRoad.Coin_General += CostData.actual_give_gcoin;
            m_Combo_Value.text = "x " + CostData.magnification.ToString();
			CSDatabase.instance.SetCostTimes(CSDatabase.CostType.ChangeCoin, CostData.gold_finger_times);

            m_ChangeBtn.SetActive(false);
            m_Result.SetActive(true);

            // A multiplier of 1 or less plays only the coin effect. Larger multipliers play both
            // effects, and the combo effect calls PlayEnd.
            if(CostData.magnification <= 1)
            {
                m_Effect_Coin.Play(PlayEnd, false, float.MaxValue, false);
                m_Effect_Combo.gameObject.SetActive(false);
            }
            else
            {
                m_Effect_Coin.Play(null, false, float.MaxValue, false);
                m_Effect_Combo.gameObject.SetActive(true);
                m_Effect_Combo.Play(PlayEnd, false, float.MaxValue, false);
            }                        
        }
        else
        {
			// An error shows a localized message whose key is GoldFinger_ followed by the code,
			// for example GoldFinger_2.
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GoldFinger_" + Error.ToString()), 3);
        }        
    }

    void PlayEnd()
    {        
        m_ChangeBtn.SetActive(true);
		Init();
    }
}
