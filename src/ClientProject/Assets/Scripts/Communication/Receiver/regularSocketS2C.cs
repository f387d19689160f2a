/*
 * Fires onRespond for each packet of this kind and ignores its contents.
 */
using UnityEngine;
using System.Collections;
using System;

public class regularSocketS2C : CSCommunication.Receiver
{
    public static event Action onRespond;

    public override void Parse(Hashtable param)
    {
        //* response
        if (onRespond != null)
            onRespond();
    }
}
