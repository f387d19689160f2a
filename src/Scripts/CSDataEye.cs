/*
 * Offers static reporting methods for account, level, task, coin, virtual-currency and custom
 * events. Every method body is empty, so each call returns at once with no effect, and callers may
 * call them in any order.
 */
using UnityEngine;


public class CSDataeye
{
	private static void Log(string Text)
	{
	}
	
	private static void uploadNow()
	{
	}
	
	public static void Init(string version)
	{
	}

	public static void onKillProcessOrExit()
	{
	}

	#region account
	public static void DCAccount_login(string accountId, string gameServer)
	{
	}

	public static void DCAccount_logout()
	{
	}

	public static void DCAccount_setAccountType()
	{

	}

	public static void DCAccount_setGameServer(string gameServer)
	{
	}

	public static void DCAccount_setLevel(int level)
	{
	}
	#endregion

	#region level
	public static void DCLevels_begin(string levelId)
	{
	}

	public static void DCLevels_complete(string levelId)
	{
	}

	public static void DCLevels_fail(string levelId, string reason)
	{
	}
	#endregion

	#region task
	public static void DCTask_begin(string taskId, int type)
	{

	}

	public static void DCTask_complete(string taskId)
	{
	}

	public static void DCTask_fail(string taskId, string reason)
	{
	}
	#endregion

	#region coin

	/// <summary>
	/// The name DDCCoin_setCoinNum has one letter more than the other coin methods, so callers must
	/// spell it exactly this way.
	/// </summary>
	public static void DDCCoin_setCoinNum(long coinNum, string coinType)
	{
	}

	public static void DCCoin_gain(string reason, string coinType, long gain, long left)
	{
	}

	public static void DCCoin_lost(string reason, string coinType, long lost, long left)
	{
	}
	#endregion

	#region 虚拟币交易
	public static void DCVirtualCurrency_paymentSuccess(string orderId, double currencyAmount)
	{
	}
	#endregion

	#region CustomEvent

	public static void OnEvent(string actionId, string title, string content)
	{
	}

	#endregion
}
