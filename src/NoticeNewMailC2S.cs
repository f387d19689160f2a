/*
 * Sends an empty packet named after the class or, given a pseudo table, passes it to
 * NoticeNewMailS2C.Parse instead.
 */
using System.Collections;
using UnityEngine;

public class NoticeNewMailC2S : CSCommunication.Sender
{
	public static void Send(Hashtable pseudo = null)
	{
		if(pseudo == null)
		{
			// param root
			Hashtable param = new Hashtable();
			
			CSCommunication.SendPacket(typeof(NoticeNewMailC2S).Name, param);
		}else{
			new NoticeNewMailS2C().Parse(pseudo);
		}
	}
}
