using System.IO;
using UnityEngine;
using Xunit;

// The logo's language panel: NGUI buttons and the language tables.
[Collection("Engine")]
public class PluginTests
{
    [Fact]
    public void LanguageButtonOnTheLogoSwitchesTheTexts()
    {
        Engine.Reset();
        // The shipped language tables hold the same texts, so the game reads its own from a temp copy.
        string dataPath = Application.dataPath;
        string data = Path.Combine(Application.temporaryCachePath, "Assets", "Resources", "Data");
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "srt_en.txt"), "KEY\tEnglish\nGreeting\tHello\n");
        File.WriteAllText(Path.Combine(data, "srt_cht.txt"), "KEY\tEnglish\nGreeting\t你好\n");
        File.WriteAllText(Path.Combine(data, "srt_chs.txt"), "KEY\tEnglish\nGreeting\t你好吗\n");
        Application.dataPath = Path.GetDirectoryName(Path.GetDirectoryName(data));
        Localization.language = null; // the stand-in keeps the last table loaded
        try
        {
            Program.CreateFirstScene();
            CSSceneManager.s_instance.m_IsSelectLanguage = true;
            Engine.Frames(1);
            Transform logo = CSSceneManager.s_instance.m_UIRoot.transform.Find("Logo");
            GameObject panel = logo.GetComponent<CSShowLogo>().m_LanguagePanel.gameObject;
            Assert.True(panel.activeSelf);

            // The panel's button as the logo scene holds it: its onClick calls the logo's SelectCht.
            GameObject cht = new GameObject("Cht");
            cht.transform.parent = panel.transform;
            cht.AddComponent<UIButton>().onClick.Add(new EventDelegate(logo.GetComponent<CSShowLogo>(), "SelectCht"));
            cht.SendMessage("OnClick");

            Assert.Equal(1, PlayerPrefs.GetInt("GameLanguage"));
            Assert.Equal(CSSceneManager.CSLanguage.TraditionalChinese, CSSceneManager.s_instance.m_Language);
            Assert.Equal("你好", Localization.Get("Greeting"));
        }
        finally
        {
            Application.dataPath = dataPath;
            Localization.language = null;
        }
    }
}
