/*
 * Requests sign-in rewards with an empty body, or parses a given pseudo table through
 * GetSigninS2C, which then raises its onRespond.
 */
using LitJson;
using System.Collections;
using static CSCommunication;

public class GetSigninC2S : CSCommunication.Sender
{
	public static void Send(Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			CSCommunication.SendPacket(typeof(GetSigninC2S).Name, param, true);
		}
		else
		{
			GetSigninS2C receiver = new GetSigninS2C();
			receiver.Parse(pseudo);
		}
	}
}
