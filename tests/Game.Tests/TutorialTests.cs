using System;
using UnityEngine;
using Xunit;

// The new player's tutorial, switched on by the shipped settings: after the login the loading shows its introduction
// (Tutorial_Introductionl) and starts the first tutorial (BattleButton), whose next step waits on the dream fight's screen.
[Collection("Engine")]
public class TutorialTests
{
    [Fact]
    public void NewPlayerIsTakenIntoTheTutorialAndItsIntroductionLeadsToTheDreamFight()
    {
        Engine.Reset();
        CSDataCenter.m_PKHallRoad = null;
        Program.CreateFirstScene();
        Engine.ChooseLanguage();
        Engine.Until(() => CSInterfaceLogin.s_instance != null);
        Engine.Frames(1);
        Engine.Until(() => View("BtnLogin").activeSelf);
        Assert.True(CSSceneManager.s_instance.m_ShowTutorial);
        CSNetworkManager.s_instance.SetNetwork(OfflineGame.OfflineWorld);
        View("BtnLogin").SendMessage("OnClick");
        View("LoginPanel/First/BtnFastLogin").SendMessage("OnClick");
        Engine.Until(() => View("NickNamePanel").activeInHierarchy);
        Engine.Frames(1);
        View("NickNamePanel/InputNickname").GetComponent<UIInput>().value = "Rosa";
        View("NickNamePanel/BtnOK").SendMessage("OnClick");

        Engine.Until(() => Screen() == "Tutorial_Introductionl" && CSTutorialManager.Instance.IsInTutorial());
        Assert.Equal(TutorialType.BattleButton, CSTutorialManager.Instance.GetNowTutorialType());
        Assert.Equal(1, CSDataCenter.m_PKHallRoad.LV);
        Assert.Equal(0, CSDataCenter.m_PKHallRoad.Coin_General);

        // Lily's line: the first tap shows it whole, the second ends the introduction.
        Transform talk = CSUIsManager.s_MainPanel.transform.Find("Talk");
        Engine.Until(() => talk.Find("Name").GetComponent<UILabel>().text == "Lily:");
        talk.gameObject.SendMessage("OnClick");
        Assert.Equal(Localization.Get("Tutorial_Introduction_1"), talk.Find("Text").GetComponent<UILabel>().text);
        talk.gameObject.SendMessage("OnClick");

        Engine.Until(() => Screen() == "InterfaceFighting" && CSTutorialScript.s_instance.m_TutorialText[0].gameObject.activeSelf);
        Engine.Frames(1);
        Assert.Equal(3201010, CSGameManager.s_ChapterData.m_ID);
        Assert.Equal("FightButton", CSTutorialManager.Instance.GetNowTutorial().name);
        Assert.Equal(Localization.Get("Tutorial_BattleButton_1"), CSTutorialScript.s_instance.m_TutorialText[0].m_Label.GetComponent<UILabel>().text);
        Assert.Equal(0L, CSDataCenter.s_instance.GetTutorial());   // the tutorial is saved only at its end

        // The dream fight's start ends the tutorial's steps and saves its bit. The fight buttons stay hidden in a tutorial
        // (CSGlobalScript.s_FightModeDisplay) and nothing shown calls them, so the test calls the button's handler.
        CSInterfaceFighting.s_instance.ClickFightManual();
        Assert.False(CSTutorialManager.Instance.IsInTutorial());
        Assert.True(CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleButton));
        Assert.Equal(1L << 15, CSDataCenter.s_instance.GetTutorial());
        Engine.Until(() => Application.loadedLevelName == "Game");
    }

    static string Screen()
    {
        return CSUIsManager.s_MainPanel == null ? null : CSUIsManager.s_MainPanel.name;
    }

    static GameObject View(string path)
    {
        return CSInterfaceLogin.s_instance.transform.Find(path).gameObject;
    }
}
