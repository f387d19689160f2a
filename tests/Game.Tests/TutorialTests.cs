using System;
using System.Linq;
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
        NewPlayer(() => Assert.True(CSSceneManager.s_instance.m_ShowTutorial));

        Engine.Until(() => Screen() == "Tutorial_Introductionl" && CSTutorialManager.Instance.IsInTutorial());
        Assert.Equal(TutorialType.BattleButton, CSTutorialManager.Instance.GetNowTutorialType());
        Assert.Equal(1, CSDataCenter.m_PKHallRoad.LV);
        Assert.Equal(0, CSDataCenter.m_PKHallRoad.Coin_General);

        // Lily's line: the first tap shows it whole, the second ends the introduction.
        Transform talk = CSUIsManager.s_MainPanel.transform.Find("Talk");
        Engine.Until(() => talk.Find("Name").GetComponent<UILabel>().text == "Lily:");
        Engine.Click(talk, "");
        Assert.Equal(Localization.Get("Tutorial_Introduction_1"), talk.Find("Text").GetComponent<UILabel>().text);
        Engine.Click(talk, "");

        Engine.Until(() => Screen() == "InterfaceFighting" && CSTutorialScript.s_instance.m_TutorialText[0].gameObject.activeSelf);
        Engine.Frames(1);
        Assert.Equal(3201010, CSGameManager.s_ChapterData.m_ID);
        Assert.Equal("FightButton", CSTutorialManager.Instance.GetNowTutorial().name);
        Assert.Equal(Localization.Get("Tutorial_BattleButton_1"), CSTutorialScript.s_instance.m_TutorialText[0].m_Label.GetComponent<UILabel>().text);
        Assert.Equal(0L, CSDataCenter.s_instance.GetTutorial());   // the tutorial is saved only at its end

        // The fight buttons stay hidden in a tutorial (CSGlobalScript.s_FightModeDisplay): the step's box hands its click to
        // the fight screen. The dream fight's start ends the tutorial's steps and saves its bit.
        Assert.False(CSInterfaceFighting.s_instance.transform.Find("BtnFightManual").gameObject.activeSelf);
        ClickBox();
        Assert.False(CSTutorialManager.Instance.IsInTutorial());
        Assert.True(CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleButton));
        Assert.Equal(1L << 15, CSDataCenter.s_instance.GetTutorial());
        Engine.Until(() => Application.loadedLevelName == "Game");
    }

    // A player whose first fight is done comes back to the dream chapter's map (the loading sends her there), where the
    // next dream chapter's button opens its fight screen; no tutorial holds its fight buttons back.
    [Fact]
    public void ReturningPlayerPicksTheNextDreamChapterOnItsMapAndStartsItsFight()
    {
        NewPlayer(() => CSDataCenter.s_instance.SaveTutorial(Bit(TutorialType.BattleButton)));
        Engine.Until(() => Screen() == "InterfaceMapGeneral" && ModeTests.Chapter(3201020) != null);
        Assert.Equal(3, UnityEngine.Object.FindObjectsByType<CSMapGeneralButton>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Length);
        Engine.Frames(60);

        Engine.Click(ModeTests.Chapter(3201020), "");
        Engine.Until(() => Screen() == "InterfaceFighting");
        Engine.Frames(60);
        Assert.Equal(3201020, CSGameManager.s_ChapterData.m_ID);
        Assert.False(CSTutorialManager.Instance.IsInTutorial());
        Engine.Click(CSInterfaceFighting.s_instance, "BtnFightManual");
        Engine.Until(() => Application.loadedLevelName == "Game");
    }

    // After the free fight the AI fight's tutorial shows on its fight screen: its steps choose the AI's mode and fist and
    // start the automatic fight, which saves the tutorial's bit.
    [Fact]
    public void AIFightTutorialChoosesTheModeAndFistAndStartsTheAutomaticFight()
    {
        NewPlayer(() => CSDataCenter.s_instance.SaveTutorial(Bit(TutorialType.BattleButton) | Bit(TutorialType.BattleFree1)));
        Engine.Until(() => Screen() == "InterfaceMapGeneral" && ModeTests.Chapter(3201030) != null);
        Engine.Frames(60);
        Engine.Click(ModeTests.Chapter(3201030), "");
        Engine.Until(() => Screen() == "InterfaceFighting" && CSTutorialManager.Instance.GetNowTutorial() != null);
        Engine.Frames(60);
        Assert.Equal(TutorialType.BattleAI, CSTutorialManager.Instance.GetNowTutorialType());

        foreach (string step in new[] { "FightMode", "ModeAttack", "FightFist", "FistUpper" })
        {
            Assert.Equal(step, CSTutorialManager.Instance.GetNowTutorial().name);
            ClickBox();
            Engine.Frames(5);
        }
        Assert.Equal(CSDatabase.FIGHTMODE.ATTACK, CSDataCenter.s_FightMode);
        Assert.Equal(CSDatabase.FISTTYPE.UPPER, CSDataCenter.s_FightFist);
        ClickBox();

        Assert.True(CSGameManager.s_InAutoFight);
        Assert.True(CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleAI));
        Engine.Until(() => Application.loadedLevelName == "Game");
    }

    // The program's start with the shipped settings (the tutorial on) to the new account's nickname; settings runs once
    // the account exists, for the device's saved state the test needs.
    static void NewPlayer(Action settings = null)
    {
        Engine.Reset();
        Program.CreateFirstScene();
        Engine.Until(() => CSInterfaceLogin.s_instance != null);
        Engine.Frames(1);
        Engine.Until(() => CSInterfaceLogin.s_instance.transform.Find("BtnLogin").gameObject.activeSelf);
        CSNetworkManager.s_instance.SetNetwork(OfflineGame.OfflineWorld);
        Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
        Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/First/BtnFastLogin");
        Engine.Until(() => CSInterfaceLogin.s_instance.transform.Find("NickNamePanel").gameObject.activeInHierarchy);
        Engine.Frames(1);
        if (settings != null)
        {
            settings();
        }
        CSInterfaceLogin.s_instance.transform.Find("NickNamePanel/InputNickname").GetComponent<UIInput>().value = "Rosa";
        Engine.Click(CSInterfaceLogin.s_instance, "NickNamePanel/BtnOK");
    }

    // The user's click on the box of the tutorial's step shown.
    static void ClickBox()
    {
        Engine.Click(CSTutorialManager.Instance.GetNowTutorial(), "Anchor/Box");
    }

    static long Bit(TutorialType type)
    {
        return 1L << ((int)type - 1);
    }

    static string Screen()
    {
        return CSUIsManager.s_MainPanel == null ? null : CSUIsManager.s_MainPanel.name;
    }
}
