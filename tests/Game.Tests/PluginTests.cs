using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The plug-ins at work through the game's own code: NGUI buttons and texts, HOTween completions, the JSON packet layer,
// the name filter and the billing.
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
            Engine.Frames(1);
            Transform logo = CSSceneManager.s_instance.m_UIRoot.transform.Find("Logo");
            Assert.True(logo.GetComponent<CSShowLogo>().m_LanguagePanel.gameObject.activeSelf);

            Engine.Click(logo, "LanguagePanel/SelectCht");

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

    [Fact]
    public void DownloadScreenRewritesTextsFromTheCoverLocalization()
    {
        Engine.Reset();
        const string key = "Audio_BoxingAngel";
        Program.CreateFirstScene();
        Engine.ChooseLanguage(); // the logo sets the language and opens the download screen
        string text = Localization.Get(key);
        // What the settings zip leaves in the cache folder.
        File.WriteAllText(Path.Combine(Application.temporaryCachePath, "cover_localization.txt"), "key\ttext\n" + key + "\tBoxing Angel II\n");
        try
        {
            // The screen's Start, then its invoke a second later that reads the cover texts.
            Engine.Frames(5, 0.25f);

            Assert.NotNull(CSDownload.s_instance);
            Assert.Equal("Boxing Angel II", Localization.Get(key));
        }
        finally
        {
            Localization.SetKeyValue(key, text);
        }
    }

    [Fact]
    public void ScaleTweenChainsTheWayBackOnItsCompletion()
    {
        Engine.Reset();
        GameObject go = new GameObject("Badge");
        go.AddComponent<CSUIScaleOutBackScript>();

        List<float> scales = new List<float>();
        for (int i = 0; i < 13; i++)
        {
            Engine.Frames(1, 0.25f);
            scales.Add(go.transform.localScale.x);
        }

        // After the delay it grows for 1 s to 1.1; the tween started in its OnComplete brings it back to 1.
        int top = scales.IndexOf(scales.Max());
        Assert.Equal(1.1f, scales[top], 4);
        Assert.Equal(1f, scales.Skip(top).Min(), 4);
    }

    [Fact]
    public void PagedMissionReplyIsParsedFromJson()
    {
        Engine.Reset();
        GetMissionS2C.s_MissionData.Clear();
        List<CSRespondData.MissionData> missions = null;
        int calls = 0;
        System.Action<int, List<CSRespondData.MissionData>> handler = (res, list) =>
        {
            calls++;
            missions = new List<CSRespondData.MissionData>(list);
        };
        GetMissionS2C.onRespond += handler;
        try
        {
            // The reply comes in pages; only the last (size 0) is answered, with every page's missions.
            new GetMissionS2C().Parse((Hashtable)MiniJSON.jsonDecode("{\"res\":0,\"size\":1,\"list\":[{\"id\":\"3001001\",\"status\":1,\"progress\":2}]}"));
            Assert.Equal(0, calls);
            new GetMissionS2C().Parse((Hashtable)MiniJSON.jsonDecode("{\"res\":0,\"size\":0,\"list\":[{\"id\":\"3001002\",\"status\":0,\"progress\":15}],\"whatTime\":\"1700000000\"}"));
        }
        finally
        {
            GetMissionS2C.onRespond -= handler;
        }

        Assert.Equal(1, calls);
        Assert.Equal(new[] { "3001001:1:2", "3001002:0:15" }, missions.Select(m => m.id + ":" + m.status + ":" + m.progress));
    }

    [Fact]
    public void NicknameFilterRefusesTheShippedBadWords()
    {
        Engine.Reset();
        Program.CreateFirstScene();
        CSReadNickname.s_instance.LoadFilterData(null);

        Assert.Equal(2, CSReadNickname.s_instance.FilterName("idiot"));
        Assert.Equal(0, CSReadNickname.s_instance.FilterName("Alice"));
    }

    [Fact]
    public void PurchaseThroughTheStoreEndsUnpaid()
    {
        Engine.Reset();
        Program.CreateFirstScene();
        Engine.Frames(1); // the scene manager loads the message panels
        CSDataCenter.m_PKHallRoad = new PacketHallRoad(new CSRespondData.Player { coin = new List<int> { 100, 20, 0, 0 } });
        try
        {
            CSIAPManager.BillingSupportedEvent();
            CSDataCenter.s_instance.PurchaseProduct(new CSIAP { m_ID = "mono.gp_dia175" });

            Assert.Equal(20, CSDataCenter.m_PKHallRoad.Coin_Virtual);
            Assert.False(CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf);
            Assert.Equal(Localization.Get("PurchaseFailed"), CSMessageDisplay.s_instance.m_Message.text);
        }
        finally
        {
            CSDataCenter.m_PKHallRoad = null;
        }
    }
}
