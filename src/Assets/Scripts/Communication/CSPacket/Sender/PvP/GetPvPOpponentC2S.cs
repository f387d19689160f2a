/*
 * Requests PvP opponents with an empty body, or parses a given pseudo table through
 * GetPvPOpponentS2C, which then raises its onRespond.
 */
using LitJson;
using System.Collections;
using static CSCommunication;

public class GetPvPOpponentC2S : CSCommunication.Sender
{
	public static void Send(Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			CSCommunication.SendPacket(typeof(GetPvPOpponentC2S).Name, param, true);
		}
		else
		{
			GetPvPOpponentS2C receiver = new GetPvPOpponentS2C();
			receiver.Parse(pseudo);
		}
	}
}
