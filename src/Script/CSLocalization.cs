/*
 * Turns per-language text files into a key lookup for localized strings. The first Get creates the
 * singleton and loads only the file for the scene manager's current m_Language, keeping the other
 * file names in m_LanguageFilterName. A missing language or key returns the key itself.
 * ReInitStringTable clears the table and reloads it, reading m_Language again.
 */
using System.Collections;
using System.Collections.Generic;

public class CSLocalization
{
    class StringFileData
    {
        public StringFileData(CSSceneManager.CSLanguage language, string file)
        {
            m_language = language;
            m_file = file;
        }

        public CSSceneManager.CSLanguage m_language;
        public string m_file;
    }

    /// <summary>
    /// Maps each language to its table of keys and display text.
    /// </summary>
    class StringTable : Dictionary<CSSceneManager.CSLanguage, Dictionary<string, string>>
    {

    }

    public static CSLocalization instance
    {
        get;set;
    }

    static public string Get(string key)
    {
        if (instance == null)
        {
            instance = new CSLocalization();
            instance.LoadStringTable();
        }
        CSSceneManager.CSLanguage language = CSSceneManager.s_instance.m_Language;
        if (instance.m_stringTable.ContainsKey(language) && instance.m_stringTable[language].ContainsKey(key))
        {
            return instance.m_stringTable[language][key];
        }
        return key;
    }

    StringTable m_stringTable = new StringTable();
    string m_NowLanguageTxtName;
    ArrayList m_LanguageFilterName = new ArrayList();
    public string GetNowLanguageTxtName()
    {
        return m_NowLanguageTxtName;
    }

    public ArrayList GetLanguageFilterName()
    {
        return m_LanguageFilterName;
    }

    void LoadStringTable()
    {        
        List<StringFileData> filedata = new List<StringFileData>(); // 只讀取使用中的語系，並加快OnLocalize速度
        List<string> languageFile = CSSceneManager.s_instance.GetLanguageTxt();
        for (int i = 0; i < languageFile.Count; i++)
        {
            // The position in GetLanguageTxt is matched against the enum's integer value, so that
            // list must follow CSLanguage order.
            if ((int)CSSceneManager.s_instance.m_Language == i)
            {
                filedata.Add(new StringFileData((CSSceneManager.CSLanguage)i, languageFile[i]));
                m_NowLanguageTxtName = languageFile[i];
            }
            else
            {
                m_LanguageFilterName.Add(languageFile[i]);
            }
        }

        foreach (StringFileData fileData in filedata)
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            string data = CSDatabase.instance.LoadTextData(fileData.m_file, string.Empty, true);
            CSDatabase.instance.ParseTextData(data, (fields) => {
                // Rows with fewer than two fields are skipped; the first field is the key and the
                // second the text.
                if (fields.Length >= 2)
                {
                    string value = fields[1];
                    // Longer patterns go first, so a two-backslash form is consumed whole before
                    // the single-backslash rule could match inside it. Each escape, with one
                    // trailing space if present, becomes a real newline, so "Hello\n World" ends
                    // up as two lines with no leading space.
                    value = value.Replace(@"\\n ", "\n");
                    value = value.Replace(@"\\n", "\n");
                    value = value.Replace(@"\n ", "\n");
                    value = value.Replace(@"\n", "\n");
                    
                    value = value.Replace(@"\\N ", "\n");
                    value = value.Replace(@"\\N", "\n");
                    value = value.Replace(@"\N ", "\n");
                    value = value.Replace(@"\N", "\n");

                    // Each "[c]" in a value is replaced by CSMessage.s_Color.
                    value = value.Replace("[c]", CSMessage.s_Color);

                    // Dictionary.Add throws on a repeated key, so a duplicated key in a file ends
                    // the load with an exception.
                    table.Add(fields[0], value); // 防止寫表的外觀中有 重複 key的出現

                }
            });
            // Add also throws for a language that is already present, which is why
            // ReInitStringTable clears the table first.
            m_stringTable.Add(fileData.m_language, table);
        }
    }

    public void ReInitStringTable()
    {       
        m_stringTable.Clear();
        LoadStringTable();
    }
}
