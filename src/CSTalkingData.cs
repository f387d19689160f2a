/*
 * Forwards game analytics to CSDataeye: account login, logout and level, four coin balances,
 * charge orders, level begin, complete and fail, diamond spend and gain, and custom events. Begin,
 * End, BeginMission, CompletedMission and OnUse are empty. Awake stores the latest instance in
 * s_instance. OnChargeRequest stamps the CSIAP with its coin amount and order ID, which
 * OnChargeSuccess later reports, so a request must come before its success.
 */
using System;
using UnityEngine;

public class CSTalkingData : MonoBehaviour
{
	public static	CSTalkingData	s_instance;

	void Awake()
	{
		s_instance = this;
	}

	// Use this for initialization
	void Start(){}
	
	void OnDestroy()
	{
	}

	public void Begin() 
	{
	}
	
	public void End() 
	{
	}

	public void SetAccount()
	{
		// The login carries the role UID and the current network id as text, then each of the four
		// coin balances is reported under its own label.
		CSDataeye.DCAccount_login(CSDataCenter.m_PKRoleInfo.UID, CSDataManager.s_instance.GetCurrentNetworkId().ToString());
		CSDataeye.DDCCoin_setCoinNum(CSDataCenter.m_PKHallRoad.Coin_General, "一般");
		CSDataeye.DDCCoin_setCoinNum(CSDataCenter.m_PKHallRoad.Coin_Virtual, "鑽石");
		CSDataeye.DDCCoin_setCoinNum(CSDataCenter.m_PKHallRoad.Coin_Elite, "E幣");
		CSDataeye.DDCCoin_setCoinNum(CSDataCenter.m_PKHallRoad.Coin_PVP, "P幣");
	}
	
	public void SetLogout()
	{
		CSDataeye.DCAccount_logout();
	}

	public void SetLevel(Int32 level)
	{
		CSDataeye.DCAccount_setLevel(level);
	}

	// 共用結果
	private string GetOrderData(string ItemID)
	{
		// Builds "UID_ItemID_yyyyMMddHHmmss" from server seconds since the Unix epoch plus 8
		// hours; for UID "u1", item "p" and time 0 this gives "u1_p_19700101080000".
		DateTime timer	= new DateTime(1970,1,1,0,0,0,0);
		timer			= timer.AddSeconds(CSDataCenter.s_instance.GetNowTime());
		DateTime time	= timer.AddHours(8); //UTC時間要轉 +8 小時
		string	OrderID	= CSDataCenter.m_PKRoleInfo.UID + "_" + ItemID + "_" + time.ToString ("yyyyMMddHHmmss");
		return OrderID;
	}
	
	public void OnChargeRequest(CSIAP Data) 
	{
		if(Data != null)
		{
			// When CheckIsFirstIap is true the amount is m_Value_Second plus m_ActivityAdd cast to
			// int, otherwise m_Value_First; for example 100 plus 20 gives 120.
			Int32 SendCoin_Num = CSDataCenter.s_instance.CheckIsFirstIap(Data.m_ID) ? (Data.m_Value_Second + (int)Data.m_ActivityAdd) : Data.m_Value_First;
			Data.m_TempCoin = SendCoin_Num;
			Data.m_orderID_Dataeye = GetOrderData(Data.m_ID);
		}
	}
	
	public void OnChargeSuccess(CSIAP Data) 
	{
		CSDataeye.DCVirtualCurrency_paymentSuccess(Data.m_orderID_Dataeye, Data.m_Price);
	}
	
	public void BeginMission(string MissionID) 
	{
	}
	
	public void CompletedMission(string MissionID)    
	{
	}	
	
	public void OnBeginMission(string MissionID, bool IsTutorial)    
	{
		// Tutorial levels are skipped on begin and complete, while OnFailed reports every level.
		if(!IsTutorial)
		{
			CSDataeye.DCLevels_begin(MissionID);
		}
	}
	
	public void OnCompleted(string MissionID, bool IsTutorial)    
	{
		if(!IsTutorial)
		{
			CSDataeye.DCLevels_complete(MissionID);
		}
	}

	public void OnFailed(string MissionID, string Cause)    
	{
		CSDataeye.DCLevels_fail(MissionID, Cause);
	}
	
	public void OnPurchase(string item, int priceInVirtualCurrency, int itemNumber = 1) 
	{
		// Reports a diamond spend together with the current diamond balance.
		CSDataeye.DCCoin_lost(item, "鑽石", priceInVirtualCurrency, CSDataCenter.m_PKHallRoad.Coin_Virtual);
	}

	public void OnUse(string item, int itemNumber)    
	{
	}

	public void OnReward(string reason, int virtualCurrencyAmount)    
	{
		// Reports a diamond gain with the reason and the current diamond balance.
		CSDataeye.DCCoin_gain(reason, "鑽石", virtualCurrencyAmount, CSDataCenter.m_PKHallRoad.Coin_Virtual);
	}

	public void OnEvent(string actionId, string title, string content)    
	{
		CSDataeye.OnEvent(actionId,title,content);
	}
}
