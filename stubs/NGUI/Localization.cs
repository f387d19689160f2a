// Stand-in for NGUI (Localization): the key/value table of the current language, loaded from Resources/Data/<language>.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
    static string mLanguage;
    static Dictionary<string, string> mTable;
    static readonly Dictionary<string, string> mOverrides = new Dictionary<string, string>();

    // The name of the language table (Resources/Data/<language>.txt, tab-separated, header line first).
    public static string language
    {
        get { return mLanguage; }
        set
        {
            if (mLanguage != value)
            {
                mLanguage = value;
                mTable = null;
            }
        }
    }

    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return key;
        }
        string value;
        if (mOverrides.TryGetValue(key, out value) || Table().TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    public static void SetKeyValue(string key, string value)
    {
        mOverrides[key] = value;
    }

    static Dictionary<string, string> Table()
    {
        if (mTable != null)
        {
            return mTable;
        }
        mTable = new Dictionary<string, string>();
        TextAsset asset = string.IsNullOrEmpty(mLanguage) ? null : Resources.Load("Data/" + mLanguage) as TextAsset;
        if (asset == null)
        {
            return mTable;
        }
        string[] lines = asset.text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] fields = lines[i].TrimEnd('\r').Split('\t');
            if (fields.Length >= 2 && fields[0].Length > 0)
            {
                mTable[fields[0]] = fields[1].Replace("\\n", "\n");
            }
        }
        return mTable;
    }
}
