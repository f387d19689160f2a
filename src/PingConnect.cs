using UnityEngine;
using System.Collections;

// Added by CSNetworkManager: while the game server is connected, pings its host at the heartbeat interval and logs
// the result (the way CSCheckInternet reads its Ping).
public class PingConnect : MonoBehaviour
{
	private void Start()
	{
		StartCoroutine(PingHost());
	}

	private IEnumerator PingHost()
	{
		while (true)
		{
			if (CSCommunication.IsConnected())
			{
				string ip;
				System.Net.Sockets.AddressFamily family;
				Ipv6.getIPType(CSNetworkManager.host, CSNetworkManager.port.ToString(), out ip, out family);

				Ping ping = new Ping(ip);
				for (int i = 0; i < 100 && !ping.isDone; i++)
				{
					yield return new WaitForSeconds(0.1f);
				}

				if (ping.isDone)
					Debug.Log("Ping " + ip + ": " + ping.time + " ms");
				else
					Debug.Log("Ping " + ip + ": no reply");
			}
			yield return new WaitForSeconds(CSCommunication.m_RegularSocketNeedTime);
		}
	}
}
