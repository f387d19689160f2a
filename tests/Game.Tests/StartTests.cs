using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StartTests
{
    [Fact]
    public void StartAppliesTheLanguageShowsTheDownloadScreenAndReachesTheLogin()
    {
        Engine.Reset();
        Program.CreateFirstScene();
        CSSceneManager.s_instance.m_Language = CSSceneManager.CSLanguage.SimpleChinese;

        Engine.Frames(1);
        Assert.Equal("srt_chs", Localization.language);
        Assert.NotNull(CSDownload.s_instance);
        Assert.Same(CSUIsManager.s_UIAttach.transform, CSDownload.s_instance.transform.parent);
        Assert.Null(GameObject.Find("Logo"));

        Engine.Frames(60);
        Assert.Null(CSDownload.s_instance);
        Assert.Equal("InterfaceLogin", CSUIsManager.s_MainPanel.name);
        Assert.Same(CSInterfaceLogin.s_instance.gameObject, CSUIsManager.s_MainPanel);
        Assert.NotEmpty(CSSceneManager.s_instance.m_FiveStarUrl);
        Assert.NotEmpty(CSDatabase.instance.GetNetworkList(false));
        Assert.NotNull(CSUIsManager.s_FindChildUI("InterfaceConsent"));
    }

    [Fact]
    public void FirstRunWaitsForTheLanguageChoiceThenKeepsIt()
    {
        Engine.Reset();
        Program.CreateFirstScene();
        CSSceneManager.s_instance.m_IsSelectLanguage = true;
        Localization.language = "srt_en";
        CSShowLogo logo = GameObject.Find("Logo").GetComponent<CSShowLogo>();

        Engine.Frames(1);
        Assert.True(logo.m_LanguagePanel.gameObject.activeSelf);
        Assert.Null(CSDownload.s_instance);

        logo.SelectCht();
        Assert.Equal(1, PlayerPrefs.GetInt("GameLanguage"));
        Assert.Equal("srt_cht", Localization.language);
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
}
