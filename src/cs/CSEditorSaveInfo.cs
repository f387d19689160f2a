/*
 * Writes NPC data to a file named npc_info at the path that CSEditorData.OnFindFile resolves,
 * showing a message before and after the write. Also holds string helpers that join items into
 * brace or bracket lists.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class CSEditorSaveInfo : MonoBehaviour
{
    public static CSEditorSaveInfo s_instance;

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

    /// <summary>
    /// Passes an empty line array, so the written file has no lines.
    /// </summary>
    public void OnSaveFile()
    {
        string[] temp = { };

        OnSaveFileToPath(temp);
    }

    /// <summary>
    /// Joins items with commas between them inside braces: items a and b give {a,b}, and no items
    /// give {}.
    /// </summary>
    private string ToJsonBale(ArrayList text)
    {
        string temp = "{";
        int index = 0;

        foreach (var t in text)
        {
            temp += t;
            if (index < text.Count - 1)
            {
                temp += ",";
            }

            index++;
        }

        temp += "}";

        return temp;
    }

    private string ToJsonKeyValue(string _key, string _value)
    {
        string temp = "\"";
        temp += _key;
        temp += ":";
        temp += _value;

        return temp;
    }

    /// <summary>
    /// Works like ToJsonBale, but quotes each item and uses brackets: items a and b give ["a","b"].
    /// </summary>
    private string ToArrayBale(ArrayList text)
    {
        string temp = "[";
        int index = 0;

        foreach (var t in text)
        {
            temp += "\"";
            temp += t;
            temp += "\"";

            if (index < text.Count - 1)
            {
                temp += ",";
            }

            index++;
        }

        temp += "]";

        return temp;
    }

    private void OnSaveFileToPath(string[] Content)
    {
        m_CSEditorManager.OnShowMessage("存檔中...");
        string filename = "npc_info";
        // File.WriteAllLines creates or overwrites the file. If it throws an I/O exception, the
        // completion message is never shown.
        File.WriteAllLines(m_CSEditorData.OnFindFile(filename), Content);
        m_CSEditorManager.OnShowMessage("存檔完成");
    }
}
