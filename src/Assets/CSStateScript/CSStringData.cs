/*
 * Holds localized strings keyed by ID and read through a static instance set in Awake.
 * LoadStringData reads the text file for the scene manager's current language and fills the
 * dictionary. Lookups fall back to returning the key.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSStringData : MonoBehaviour {

    public static CSStringData s_instance = null;

    private Dictionary<string, string> m_StringData = new Dictionary<string, string>();

    // Use this for initialization
    void Awake ()
    {
        s_instance = this;
    }

    public string[] m_Language;
    /// <summary>
    /// 取得字串資料
    /// </summary>
    public void LoadStringData()
    {
        string Data = CSDatabase.instance.LoadTextData(m_Language[(int)CSSceneManager.s_instance.m_Language], string.Empty, true);
        
        CSDatabase.instance.ParseTextData(Data, delegate (string[] fields) 
        {
            string ID = CSCommonFunctionScript.GetStringData(fields, 0);
            string Info = CSCommonFunctionScript.GetStringData(fields, 1);

            // Dictionary.Add throws on a duplicate ID, including one added by an earlier load.
            m_StringData.Add(ID, Info);
        });
    }

    public string GetStringValue(string Key)
    {
        // A missing key returns the key itself, so untranslated IDs show as raw text.
        if (!m_StringData.ContainsKey(Key))
        {
            return Key;
        }

        return m_StringData[Key];
    }
}
