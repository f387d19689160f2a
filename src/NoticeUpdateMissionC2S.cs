/*
 * Sends an empty mission update packet, or parses a supplied pseudo table as
 * NoticeUpdateMissionS2C. Both paths also write a debug log line.
 */
using System.Collections;
using UnityEngine;

public class NoticeUpdateMissionC2S : CSCommunication.Sender
{
	public static void Send(Hashtable pseudo = null)
	{
		if(pseudo == null)
		{
			// param root
			Hashtable param = new Hashtable();
			
			CSCommunication.SendPacket(typeof(NoticeUpdateMissionC2S).Name, param);
			
			Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxx" );
		}else{
			new NoticeUpdateMissionS2C().Parse(pseudo);
			
			Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxx" + pseudo);
		}
	}
}
