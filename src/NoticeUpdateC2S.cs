/*
 * Sends an empty update packet named after the class, or parses a supplied pseudo table through
 * NoticeUpdateS2C.Parse.
 */
using System.Collections;
using UnityEngine;

public class NoticeUpdateC2S : CSCommunication.Sender
{
	public static void Send(Hashtable pseudo = null)
	{
		if(pseudo == null)
		{
			// param root
			Hashtable param = new Hashtable();
			
			CSCommunication.SendPacket(typeof(NoticeUpdateC2S).Name, param);
		}else{
			new NoticeUpdateS2C().Parse(pseudo);
		}
	}
}
