// Stand-in for the SMS carrier-billing SDK (SendSMS): no SMS is sent here, so nothing is ever paid.
using UnityEngine;

public class SendSMS
{
    public void Send(string message, string number)
    {
        Debug.Log("SMS to " + number + " not sent: carrier billing is not available");
    }
}
