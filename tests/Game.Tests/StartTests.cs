using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StartTests
{
    const int OfflineWorld = 2;

    // A first run: the logo shows the language panel's buttons; the one clicked is kept, the download screen and then the
    // login screen come in that language, with the consent dialog's terms (Data/UrlFile/GameService), and the next start
    // keeps the language without asking.
    [Fact]
    public void FirstRunAsksTheLanguageShowsTheDownloadScreenAndReachesTheLogin()
    {
        Engine.Reset();
        Program.CreateFirstScene();
        CSShowLogo logo = GameObject.Find("Logo").GetComponent<CSShowLogo>();

        Engine.Frames(1);
        Assert.True(logo.m_LanguagePanel.gameObject.activeInHierarchy);
        Assert.Equal(3, logo.m_LanguagePanel.transform.childCount);
        Assert.Null(CSDownload.s_instance);

        Engine.Click(logo, "LanguagePanel/SelectChs");
        Assert.Equal((int)CSSceneManager.CSLanguage.SimpleChinese, PlayerPrefs.GetInt("GameLanguage"));
        Assert.Equal("srt_chs", Localization.language);
        Assert.NotNull(CSDownload.s_instance);
        Assert.Same(CSUIsManager.s_UIAttach.transform, CSDownload.s_instance.transform.parent);
        Engine.Frames(1);
        Assert.Null(GameObject.Find("Logo"));

        Engine.Frames(60);
        Assert.Null(CSDownload.s_instance);
        Assert.Equal("InterfaceLogin", CSUIsManager.s_MainPanel.name);
        Assert.Same(CSInterfaceLogin.s_instance.gameObject, CSUIsManager.s_MainPanel);
        Assert.Equal("srt_chs", Localization.language);
        Assert.NotEmpty(CSSceneManager.s_instance.m_FiveStarUrl);
        Assert.NotEmpty(CSDatabase.instance.GetNetworkList(false));
        Assert.StartsWith("Terms of Service", CSUIsManager.s_FindChildUI("InterfaceConsent").transform.Find("Label").GetComponent<UILabel>().text);

        Host.Reset();
        Localization.language = "srt_en";
        Program.CreateFirstScene();
        Engine.Frames(1);
        Assert.Equal("srt_chs", Localization.language);
        Assert.NotNull(CSDownload.s_instance);
    }

    // Escape (the phone's back key) asks before quitting; the dialog's OK ends the program.
    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        OfflineGame.Login();

        Host.Press(KeyCode.Escape);
        Engine.Frames(1);
        Host.Release(KeyCode.Escape);
        Engine.Frames(1);

        CSMessageChoose dialog = CSMessageChoose.s_instance;
        Assert.True(dialog.m_Panel.gameObject.activeInHierarchy);
        Assert.Equal(Localization.Get("Message_ExitGame"), dialog.m_Message.text);
        Engine.Click(dialog, "BtnOK");
        Assert.Equal(0, Host.Run(1));
        CSGameApplication.isQuitting = false;
    }

    // Without internet the login screen starts on the offline world, though an online one was chosen before.
    [Fact]
    public void StartWithoutInternetPicksTheOfflineWorld()
    {
        Engine.Reset();
        PlayerPrefs.SetInt("BA_NetworkId", 1);
        Application.internetReachability = NetworkReachability.NotReachable;
        Program.CreateFirstScene();
        Engine.Frames(1);

        Engine.Click(GameObject.Find("Logo").GetComponent<CSShowLogo>(), "LanguagePanel/SelectEn");
        Engine.Until(() => CSInterfaceLogin.s_instance != null);
        Engine.Frames(1);

        Assert.Equal(OfflineWorld, CSNetworkManager.s_NowNetwork.m_ID);
        Assert.False(CSNetworkManager.s_NowNetwork.m_Connection);
    }

    // The publisher's config (LoadConfigDB on the root, its address a setting) comes from the game-server stand-in into the
    // PlayerPrefs that the fights read: the clothing break switch, the modes' difficulty, the SMS top-up's dates.
    [Fact]
    public void StartFetchesThePublishersConfigIntoPlayerPrefs()
    {
        Engine.Reset();
        int port;
        GameServer server = Engine.StartServer(out port);
        try
        {
            Program.CreateFirstScene();
            LoadConfigDB config = CSSceneManager.s_instance.GetComponent<LoadConfigDB>();
            config.m_ConfigURL = config.m_ConfigURL.Replace(":8080/", ":" + port + "/");
            Engine.Until(() => PlayerPrefs.HasKey("sandboxversion"));

            Assert.Equal(1, PlayerPrefs.GetInt("sexysystem"));
            Assert.Equal("1.0.0", PlayerPrefs.GetString("checkupdateversion"));
            Assert.Equal(0f, PlayerPrefs.GetFloat("difficult"));
            Assert.Equal(2f, PlayerPrefs.GetFloat("pvpdifficult"));
            Assert.Equal(2024, PlayerPrefs.GetInt("firstsmsyear"));
            Assert.Equal(31, PlayerPrefs.GetInt("firstsmsdayend"));
        }
        finally
        {
            server.Stop();
        }
    }
}
