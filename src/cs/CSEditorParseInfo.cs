using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Reads tab-separated data files from Resources and fills the CSEditorData tables.
/// </summary>
public class CSEditorParseInfo : MonoBehaviour
{
    public static CSEditorParseInfo s_instance;

    private CSEditorManager m_CSEditorManager;
    private CSEditorData m_CSEditorData;

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        m_CSEditorManager = CSEditorManager.s_instance;
        m_CSEditorData = CSEditorData.s_instance;
    }
    //解析 equip_info
    public void OnReadFileEquip()
    {
        string text = LoadTextData("equip_info");
        // The completion flag is set only when the file exists. Parsing still runs because
        // ParseTextData ignores null text.
        if (text != null)
        {
            m_CSEditorManager.m_Complete.equip_info = true;
        }

        ParseTextData(text, delegate (string[] fields)
        {
            CSEditorData_Equip data = new CSEditorData_Equip();
            // Each row needs at least 14 tab fields (index 13 is the model) and an id of at least
            // 4 characters.
            data.m_Id = fields[0];
            data.m_Name = fields[1];
            data.m_Icon = fields[12];
            data.m_Model = fields[13];

            // The first four id characters select the equipment table. Rows with other prefixes
            // are dropped.
            switch (data.m_Id.Substring(0, 4))
            {
                case "0101":
                    m_CSEditorData.m_equipHair.Add(data.m_Id, data);
                    break;

                case "0102":
                    m_CSEditorData.m_equipBiki.Add(data.m_Id, data);
                    break;

                case "0103":
                    m_CSEditorData.m_equipGlov.Add(data.m_Id, data);
                    break;

                case "0104":
                    m_CSEditorData.m_equipWais.Add(data.m_Id, data);
                    break;

                case "0105":
                    m_CSEditorData.m_equipShoe.Add(data.m_Id, data);
                    break;

                case "0106":
                    m_CSEditorData.m_equipDeco.Add(data.m_Id, data);
                    break;

                case "0107":
                    m_CSEditorData.m_equipHead.Add(data.m_Id, data);
                    break;
            }
        });
    }

    //解析 AvatarModule
    public void OnReadFileBody()
    {
        string text = string.Empty;

        // The Old version reads AvatarModule and NewFace reads AvatarModule_New, both from the
        // UrlFile folder.
        switch (CSEditorManager.s_instance.m_Editor_Version)
        {
            case Editor_Ver.Old:
                text = LoadTextData("AvatarModule", "UrlFile");
                break;

            case Editor_Ver.NewFace:
                text = LoadTextData("AvatarModule_New", "UrlFile");
                break;
        }

        if (text != null)
        {
            m_CSEditorManager.m_Complete.AvatarModule = true;
        }

        ParseTextData(text, delegate (string[] fields)
        {
            // Field 2 holds a JSON object. Field 0 is the id whose first four characters pick
            // face, colour or size.
            if (fields.Length >= 3)
            {
                Hashtable hash = MiniJSON.jsonDecode(fields[2]) as Hashtable;
                switch (fields[0].Substring(0, 4))
                {
                    case "2201":
                        // Rows without the expected JSON key are skipped.
                        if (hash.ContainsKey("mod"))
                        {
                            CSEditorData_Face data = new CSEditorData_Face();
                            data.m_Id = fields[0];
                            data.m_Name = fields[1];
                            data.m_Model = hash["mod"].ToString();
                            m_CSEditorData.m_bodyFace.Add(data.m_Id, data);
                        }
                        break;

                    case "2202":
                        if (hash.ContainsKey("color"))
                        {
                            CSEditorData_Color data = new CSEditorData_Color();
                            data.m_Id = fields[0];
                            data.m_Name = fields[1];

                            Hashtable colorHash = hash["color"] as Hashtable;
                            if (colorHash.ContainsKey("R"))
                            {
                                // If parsing fails, TryParse leaves the channel at 0. A missing
                                // key keeps the default value.
                                float.TryParse(colorHash["R"].ToString(), out data.R);
                            }
                            if (colorHash.ContainsKey("G"))
                            {
                                float.TryParse(colorHash["G"].ToString(), out data.G);
                            }
                            if (colorHash.ContainsKey("B"))
                            {
                                float.TryParse(colorHash["B"].ToString(), out data.B);
                            }

                            m_CSEditorData.m_bodyColor.Add(data.m_Id, data);
                        }
                        break;

                    case "2203":
                        if (hash.ContainsKey("size"))
                        {
                            CSEditorData_Size data = new CSEditorData_Size();
                            data.m_Id = fields[0];
                            data.m_Name = fields[1];

                            Hashtable sizeHash = hash["size"] as Hashtable;
                            if (sizeHash.ContainsKey("L"))
                            {
                                // Missing or unparsable sizes behave like the colour channels
                                // above.
                                float.TryParse(sizeHash["L"].ToString(), out data.L);
                            }
                            if (sizeHash.ContainsKey("M"))
                            {
                                float.TryParse(sizeHash["M"].ToString(), out data.M);
                            }
                            if (sizeHash.ContainsKey("S"))
                            {
                                float.TryParse(sizeHash["S"].ToString(), out data.S);
                            }
                            if (sizeHash.ContainsKey("SS"))
                            {
                                float.TryParse(sizeHash["SS"].ToString(), out data.SS);
                            }

                            m_CSEditorData.m_bodySize.Add(data.m_Id, data);
                        }
                        break;
                }
            }
        });
    }

    //解析 language
    public void OnReadFileLanguage()
    {
        string text = LoadTextData("srt_chs");

        ParseTextData(text, delegate (string[] fields)
        {
            // Only rows with exactly a key and a translation are used. Other rows are skipped.
            if (fields.Length == 2)
            {
                string key = fields[0];
                string value = fields[1];
                m_CSEditorData.m_Language.Add(key, value);
            }
        });
    }

    public string LoadTextData(string filename, string path = "")
    {
        // Resource paths are relative to a Resources folder and have no extension. E.g.
        // ("AvatarModule", "UrlFile") loads "Data/UrlFile/AvatarModule".
        TextAsset file = (path != string.Empty ? Resources.Load("Data/" + path + "/" + filename) : Resources.Load("Data/" + filename)) as TextAsset;
        if (file != null)
        {
            return file.text;
        }
        else
        {
            Debug.LogWarning(filename + " doesn't exist in Data!");
            // Null tells the caller the file is missing.
            return null;
        }
    }

    public void ParseTextData(string text, System.Action<string[]> doSomeThing)
    {
        if (text != null)
        {
            string[] delimiter1 = { "\r\n" };
            string[] delimiter2 = { "\n" };
            char[] delimiter3 = { '\t' };

            // CRLF is tried first. A file with only LF endings comes back as a single row, so it
            // is split again on LF. Blank lines are dropped.
            string[] rows = text.Split(delimiter1, System.StringSplitOptions.RemoveEmptyEntries);
            if (rows.Length == 1)
            {
                rows = text.Split(delimiter2, System.StringSplitOptions.RemoveEmptyEntries);
            }

            // Row 0 is the header and is never passed on. Empty tab fields are kept, so field
            // positions stay fixed.
            for (int i = 1; i < rows.Length; i++)
            {
                string[] fields = rows[i].Split(delimiter3);
                doSomeThing(fields);
            }
        }
    }
}
