/*
 * Sends an auid as packet EntertainIDC2S. With a pseudo table, EntertainIDS2C parses it locally
 * and nothing is sent.
 */
using System.Collections;

public class EntertainIDC2S : CSCommunication.Sender
{
	public static void Send(string auid, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add(CSSharedData.AUID, auid);
			CSCommunication.SendPacket(typeof(EntertainIDC2S).Name, param, true);
		}
		else
		{
			new EntertainIDS2C().Parse(pseudo);
		}
	}
}
