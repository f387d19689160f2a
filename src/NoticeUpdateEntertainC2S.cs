/*
 * Sends an empty packet named after the class with a third SendPacket argument of true, or parses
 * a supplied pseudo table locally.
 */
using System.Collections;
using UnityEngine;

public class NoticeUpdateEntertainC2S : CSCommunication.Sender
{
	public static void Send(Hashtable pseudo = null)
	{
		if(pseudo == null)
		{
			// param root
			Hashtable param = new Hashtable();
			
			CSCommunication.SendPacket(typeof(NoticeUpdateEntertainC2S).Name, param, true);
		}else{
			new NoticeUpdateEntertainS2C().Parse(pseudo);
		}
	}
}
