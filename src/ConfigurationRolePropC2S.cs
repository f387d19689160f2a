/*
 * Builds a dictionary from the eight basic properties of a CSPropertyValue and sends it through
 * ConfigurationPtC2S. Each key is the PropertyCode number as a string.
 */
using System.Collections;
using System.Collections.Generic;

// 學基礎屬性點: the points go to the server as ConfigurationPtC2S, whose reply ConfigurationPtS2C is the one the training screen subscribes
public class ConfigurationRolePropC2S : CSCommunication.Sender
{
    public static void Send(CSPropertyValue value, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Dictionary<string, int> prop = new Dictionary<string, int>();
            // The (int) cast drops any fraction, so a value of 3.7 would be sent as 3.
            prop.Add(((int)CSDatabase.PropertyCode.Jab).ToString(), (int)value.Jab);
            prop.Add(((int)CSDatabase.PropertyCode.Hook).ToString(), (int)value.Hook);
            prop.Add(((int)CSDatabase.PropertyCode.Upper).ToString(), (int)value.Upper);
            prop.Add(((int)CSDatabase.PropertyCode.Spirit).ToString(), (int)value.Spirit);
            prop.Add(((int)CSDatabase.PropertyCode.Vigor).ToString(), (int)value.Vigor);
            prop.Add(((int)CSDatabase.PropertyCode.Defense_Jab).ToString(), (int)value.Defense_Jab);
            prop.Add(((int)CSDatabase.PropertyCode.Defense_Hook).ToString(), (int)value.Defense_Hook);
            prop.Add(((int)CSDatabase.PropertyCode.Defense_Upper).ToString(), (int)value.Defense_Upper);
            // Called without a pseudo table, so a real packet is sent.
            ConfigurationPtC2S.Send(prop);
        }
        else
        {
            // A pseudo reply goes straight to ConfigurationPtS2C, skipping ConfigurationPtC2S.
            new ConfigurationPtS2C().Parse(pseudo);
        }
    }
}
