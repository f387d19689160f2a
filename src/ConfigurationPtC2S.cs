/*
 * Sends training points, keyed by property code, as packet ConfigurationPtC2S. With a pseudo
 * table, ConfigurationPtS2C parses it locally instead.
 */
using System.Collections;
using System.Collections.Generic;

public class ConfigurationPtC2S : CSCommunication.Sender
{
    // prop: 訓練配點, CSDatabase.PropertyCode -> 點數
    public static void Send(Dictionary<string, int> prop, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            // The Hashtable constructor copies the dictionary's entries, so later changes to prop
            // do not reach the packet.
            param.Add(CSSharedData.PROP, new Hashtable(prop));
            CSCommunication.SendPacket(typeof(ConfigurationPtC2S).Name, param, true);
        }
        else
        {
            new ConfigurationPtS2C().Parse(pseudo);
        }
    }
}
