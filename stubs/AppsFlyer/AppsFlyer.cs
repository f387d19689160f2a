// Stand-in for the AppsFlyer analytics plug-in: nothing is sent; events are logged.
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyer
{
    public static void getConversionData()
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("AppsFlyer event " + eventName + ": " + string.Join(", ", eventValues));
    }
}
