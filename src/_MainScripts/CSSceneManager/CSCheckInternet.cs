/*
 * Checks network access at startup. It resolves the server's host and port into an address with
 * Ipv6.getIPType, reports reachability through Unity's internetReachability and shows an error
 * message when there is none. It then pings the resolved address in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CSCheckInternet : MonoBehaviour 
{	
    public const int NotReachable = 0;
	public const int ReachableViaLocalAreaNetwork = 1;
	public const int ReachableViaCarrierDataNetwork = 2;

	private string PingIP = "203.0.113.50";

    private System.Net.Sockets.AddressFamily newAddressFamily = System.Net.Sockets.AddressFamily.InterNetwork;

	void Start()
	{
		string IPv6;
		Ipv6.getIPType(CSNetworkManager.host, CSNetworkManager.port.ToString(), out IPv6, out newAddressFamily);
		// The default address is always overwritten here; if the resolved string is empty, no ping
		// is sent.
		PingIP = IPv6;
		
		if(ConnectionStatus() > 0)
		{
			Debug.Log("有連線狀態");	
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NetworkConnectError"), 3f);
			Debug.Log("無連線狀態");	
		}	
		
		if(!string.IsNullOrEmpty(PingIP))
		{
			StartCoroutine(PingConnect());
		}
	}

	public static int ConnectionStatus()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("ConnectionStatus : 沒有網路");	
			return NotReachable;
		}
		else 
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) 
		{
			Debug.Log("ConnectionStatus : 網路Wifi,網路線");	
			return ReachableViaLocalAreaNetwork;	
		}
		else 
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) 
		{
			Debug.Log("ConnectionStatus : 網路3G,4G");	
			return ReachableViaCarrierDataNetwork;		
		}
		// Returned only for a reachability value outside the three handled cases.
		return -1;
	}
	
	IEnumerator PingConnect()
	{
		Ping ping = new Ping(PingIP);
		// The loop polls every 0.1 s, and nAccTimes grows each time nTime passes 10, so it gives
		// up after roughly 111 polls, about 11 seconds.
		for (int nTime = 0, nAccTimes = 0; (ping.isDone == false) && nAccTimes < 10; nTime++)
		{
			yield return new WaitForSeconds(0.1f);
			if (nTime > 10)
			{
				nTime = 0;
				nAccTimes++;
				Debug.Log("檢查連線...");
			}
		}

		// This yields an int, which Unity treats as a one-frame wait. The message display is then
		// hidden whatever the result.
		yield return ping.time;
		CSMessageDisplay.s_instance.OnMessageHide();
		if (ping.isDone == true)
		{
			Debug.Log("連線成功");
		}
		else
		{
			Debug.Log("連線失敗");
		}
	}
}
