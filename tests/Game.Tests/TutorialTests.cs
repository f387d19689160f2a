using System;
using System.Collections;
using UnityEngine;
using Xunit;

// The tutorials, switched on by the shipped settings: after the login the loading shows the new player's introduction
// (Tutorial_Introductionl) and starts the first tutorial (BattleButton), whose next step waits on the dream fight's screen;
// the dream chapters' map follows, then the lobby shows each feature its level unlocks, whose button starts its tutorial.
// Each step is passed as the user passes it: by a click on its box, which reaches the object under it.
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
    // next dream chapter's button opens its fight screen (whose info button shows both boxers' values, the free fight's
    // first step); no tutorial holds its fight buttons back.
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
        Engine.Click(CSInterfaceFighting.s_instance, "BtnInfo");
        Engine.Frames(30);
        Assert.True(CSInterfaceFighting.s_instance.transform.Find("PropInfoPlayer").gameObject.activeSelf);
        Assert.True(CSInterfaceFighting.s_instance.transform.Find("PropInfoEnemy").gameObject.activeSelf);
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
        Step("FightMode");
        Assert.Equal(TutorialType.BattleAI, CSTutorialManager.Instance.GetNowTutorialType());

        foreach (string step in new[] { "FightMode", "ModeAttack", "FightFist", "FistUpper" })
        {
            Step(step);
            ClickBox();
        }
        Assert.Equal(CSDatabase.FIGHTMODE.ATTACK, CSDataCenter.s_FightMode);
        Assert.Equal(CSDatabase.FISTTYPE.UPPER, CSDataCenter.s_FightFist);
        Step("FightAuto");
        ClickBox();

        Assert.True(CSGameManager.s_InAutoFight);
        Assert.True(CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleAI));
        Engine.Until(() => Application.loadedLevelName == "Game");
    }

    // The gacha's tutorial, unlocked at level 1 after the gloves' and shoes': its steps open the gacha from the lobby and
    // draw once; the draw's result closed, the tutorial is over and saved.
    [Fact]
    public void GachaTutorialOpensTheGachaAndDrawsOnce()
    {
        Unlocked(1, TutorialType.EquipGloves, TutorialType.EquipShoes);
        Assert.Equal(TutorialType.Lottery, CSTutorialManager.Instance.GetNowTutorialType());
        int coins = CSDataCenter.m_PKHallRoad.Coin_General;

        ClickBox();
        Step("One");
        Assert.True(CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.Lottery));
        ClickBox();
        Engine.Frames(60);
        Assert.True(CSDataCenter.m_PKHallRoad.Coin_General < coins);
        Engine.Click(CSUIsManager.s_MainPanel, "MessageItem/ItemPanel/BtnClose");

        Assert.False(CSTutorialManager.Instance.IsInTutorial());
    }

    // The gold exchange's tutorial, unlocked at level 3: its steps open the exchange from the top bar's gold, exchange
    // diamonds for gold once and close it.
    [Fact]
    public void GoldExchangeTutorialExchangesOnceFromTheTopBar()
    {
        Unlocked(3, TutorialType.EquipGloves, TutorialType.EquipSuit, TutorialType.EquipShoes, TutorialType.Lottery, TutorialType.TrainBaseAttribute,
            TutorialType.TrainSkill, TutorialType.EquipStarUp, TutorialType.ChangeRole, TutorialType.BoxingCombo);
        Assert.Equal(TutorialType.ExchangeCoin, CSTutorialManager.Instance.GetNowTutorialType());
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual, coins = CSDataCenter.m_PKHallRoad.Coin_General;

        ClickBox();
        Step("Change");
        ClickBox();
        Step("Close");
        Assert.True(CSDataCenter.m_PKHallRoad.Coin_Virtual < diamonds);
        Assert.True(CSDataCenter.m_PKHallRoad.Coin_General > coins);
        ClickBox();
        Engine.Frames(30);

        Assert.Null(UnityEngine.Object.FindObjectOfType<CSInterfaceChangeCoin>());
        Assert.False(CSTutorialManager.Instance.IsInTutorial());
        Assert.True(CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.ExchangeCoin));
    }

    // The combo's tutorial, unlocked at level 2: from the lobby's fight button to the story map, whose chapter 1-3 it points
    // out; the chapter's panel starts it without its story, and the fight screen's hidden fight button is reached by the
    // step's box. The tutorial goes on into the fight.
    [Fact]
    public void ComboTutorialLeadsToChapterThreeAndStartsItsFight()
    {
        Unlocked(2, TutorialType.EquipGloves, TutorialType.EquipSuit, TutorialType.EquipShoes, TutorialType.Lottery, TutorialType.TrainBaseAttribute,
            TutorialType.ChangeRole);
        Assert.Equal(TutorialType.BoxingCombo, CSTutorialManager.Instance.GetNowTutorialType());
        ClickBox();
        Step("Chapter");
        Engine.Until(() => ModeTests.Chapter(1001031) != null);

        CSMapGeneralButton chapter = ModeTests.Chapter(1001031);    // section 3 as the player's progress shows it
        Assert.True(chapter.m_Target.activeSelf);
        Engine.Click(chapter, "");
        Step("Begin");
        ClickBox();
        Step("FightButton");
        Assert.Equal("InterfaceFighting", Screen());
        Assert.Null(UnityEngine.Object.FindObjectOfType<CSInterfaceStory>());
        Assert.False(CSInterfaceFighting.s_instance.transform.Find("BtnFightManual").gameObject.activeSelf);
        ClickBox();

        Engine.Until(() => Application.loadedLevelName == "Game");
        Assert.Equal(1001031, CSGameManager.s_ChapterData.m_ID);
        Assert.Equal("Round", CSTutorialManager.Instance.GetNowTutorial().name);
    }

    // The gear tutorials of the boxing hall, each begun by the lobby's unlock message as its level comes (the gloves and
    // shoes at 1, the outfit at 2): into the hall, the slot's gear, the one listed below the worn one and its Change. It
    // is worn and the tutorial saved; the next unlock's message shows over the screen and its button starts the next one.
    [Theory]
    [InlineData(TutorialType.EquipGloves, 1, "Gloves", CSDatabase.EquipOrder.Gloves, TutorialType.EquipShoes)]
    [InlineData(TutorialType.EquipShoes, 1, "Shoes", CSDatabase.EquipOrder.Shoes, TutorialType.Lottery, TutorialType.EquipGloves)]
    [InlineData(TutorialType.EquipSuit, 2, "Bikini", CSDatabase.EquipOrder.Bikini, TutorialType.TrainBaseAttribute,
        TutorialType.EquipGloves, TutorialType.EquipShoes, TutorialType.Lottery)]
    public void GearTutorialPutsOnTheGearAndTheNextUnlockStartsItsTutorial(TutorialType type, int level, string slot, CSDatabase.EquipOrder order,
        TutorialType next, params TutorialType[] done)
    {
        Unlocked(level, done);
        Assert.Equal(type, CSTutorialManager.Instance.GetNowTutorialType());
        string worn = CSDataCenter.m_PKRoleInfo.EquipIn[(int)order];

        Steps("Hall", slot, "Item", "Change");

        Assert.NotEqual(worn, CSDataCenter.m_PKRoleInfo.EquipIn[(int)order]);
        Assert.NotNull(CSDatabase.instance.GetInventoryOwn(CSDataCenter.m_PKRoleInfo.EquipIn[(int)order]));
        Saved(type);
        NextStarts(next);
    }

    // The star-up's tutorial (level 3): into the hall, the gloves, the details of the pair listed below the worn one (the
    // tutorial lists there one with chips enough for a star), its Star Up confirmed; the pair gains its star, the tutorial
    // is saved and its last step closes the details. Back in the lobby the next unlock starts its tutorial.
    [Fact]
    public void StarUpTutorialGivesTheGlovesAStar()
    {
        Unlocked(3, TutorialType.EquipGloves, TutorialType.EquipSuit, TutorialType.EquipShoes, TutorialType.Lottery, TutorialType.TrainBaseAttribute,
            TutorialType.TrainSkill, TutorialType.ChangeRole, TutorialType.BoxingCombo);
        Assert.Equal(TutorialType.EquipStarUp, CSTutorialManager.Instance.GetNowTutorialType());

        int stars;
        CSDatabase.InventoryInfo gloves = GearConfirmed("Gloves", "Upgrade", out stars);
        Engine.Until(() => CSMessageStarUp.s_instance.m_Panel.gameObject.activeInHierarchy);
        Assert.Equal(stars + 1, gloves.m_lv);
        Engine.Click(CSMessageStarUp.s_instance, "BtnOK");
        Steps("Close");
        Engine.Until(() => CSUIEquipInfoPanel.instance == null);
        Saved(TutorialType.EquipStarUp);

        Back();
        Back();
        NextStarts(TutorialType.ExchangeCoin);
    }

    // The blueprint's tutorial (level 6): into the hall, the outfit, the details of the one listed below the worn one and
    // its button to make it, or with no blueprint in hand to star it up, confirmed. The outfit gains its star and the
    // tutorial is saved.
    [Fact]
    public void BlueprintTutorialMakesTheOutfitBetter()
    {
        Unlocked(6, TutorialType.EquipGloves, TutorialType.EquipSuit, TutorialType.EquipShoes, TutorialType.Lottery, TutorialType.TrainBaseAttribute,
            TutorialType.TrainSkill, TutorialType.EquipStarUp, TutorialType.ChangeRole, TutorialType.BoxingCombo, TutorialType.ExchangeCoin);
        Assert.Equal(TutorialType.KnowBlueprint, CSTutorialManager.Instance.GetNowTutorialType());

        int stars;
        CSDatabase.InventoryInfo outfit = GearConfirmed("Bikini", "Make", out stars);
        Engine.Frames(60);

        Assert.Equal(stars + 1, outfit.m_lv);
        Saved(TutorialType.KnowBlueprint);
    }

    // The training's tutorial (level 2): into the hall, its Training and the jab's Train. The jab is trained and the
    // tutorial saved; back in the lobby the next unlock (the boxers) starts its tutorial.
    [Fact]
    public void TrainingTutorialTrainsTheJab()
    {
        Unlocked(2, TutorialType.EquipGloves, TutorialType.EquipSuit, TutorialType.EquipShoes, TutorialType.Lottery);
        Assert.Equal(TutorialType.TrainBaseAttribute, CSTutorialManager.Instance.GetNowTutorialType());
        float jab = CSDataCenter.m_PKRoleInfo.PT.Jab;

        Steps("Hall", "Training", "Train");

        Assert.Equal(jab + 1, CSDataCenter.m_PKRoleInfo.PT.Jab);
        Saved(TutorialType.TrainBaseAttribute);
        Back();
        Back();
        NextStarts(TutorialType.ChangeRole);
    }

    // The skill training's tutorial (level 3): into the hall, the boxer's skill, the worn skill in the equipment screen's
    // list, its strengthening, the first effect's plus on the learning panel and its close. The effect gains a level
    // and the tutorial is saved; the next unlock's message starts the star-up's tutorial.
    [Fact]
    public void SkillTrainingTutorialStrengthensTheWornSkill()
    {
        Unlocked(3, TutorialType.EquipGloves, TutorialType.EquipSuit, TutorialType.EquipShoes, TutorialType.Lottery, TutorialType.TrainBaseAttribute,
            TutorialType.ChangeRole, TutorialType.BoxingCombo);
        Assert.Equal(TutorialType.TrainSkill, CSTutorialManager.Instance.GetNowTutorialType());
        CSDatabase.SkillInfo skill = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.Nirvana_Use[0]);
        CSDatabase.SkillEffect effect = CSDatabase.instance.GetCanLevelUpAttribute(skill.m_id, skill.m_CanLevelUpSkillEffects[0]);
        int lv = effect.Lv;

        Steps("Hall", "Skill", "SkillItem", "Strong", "Learn", "Close");

        Assert.Equal(lv + 1, effect.Lv);
        Saved(TutorialType.TrainSkill);
        NextStarts(TutorialType.EquipStarUp);
    }

    // The boxers' tutorial (level 2): into the hall and its Boxers, which opens the roster and saves the tutorial; the
    // next unlock's message starts the combo's tutorial.
    [Fact]
    public void BoxersTutorialOpensTheRoster()
    {
        Unlocked(2, TutorialType.EquipGloves, TutorialType.EquipSuit, TutorialType.EquipShoes, TutorialType.Lottery, TutorialType.TrainBaseAttribute);
        Assert.Equal(TutorialType.ChangeRole, CSTutorialManager.Instance.GetNowTutorialType());

        Steps("Hall", "Character");

        Engine.Until(() => CSUISelectCharacter.instance != null);
        Saved(TutorialType.ChangeRole);
        NextStarts(TutorialType.BoxingCombo);
    }

    // A player past the first fights and the tutorials of level 1 picks a chapter on the story map. With stories on (the
    // settings file's story column) the chapter begun from its panel tells its story first: a tap on the story shows the
    // line being written whole, the next tap goes on; after the last line the fight screen opens.
    [Fact]
    public void PlayerPicksAChapterOnTheMapAndReadsItsStoryBeforeItsFight()
    {
        NewPlayer(() => CSDataCenter.s_instance.SaveTutorial(Bit(TutorialType.BattleButton) | Bit(TutorialType.BattleFree1) | Bit(TutorialType.BattleAI)
            | Bit(TutorialType.EquipGloves) | Bit(TutorialType.EquipShoes) | Bit(TutorialType.Lottery)));
        Engine.Until(() => Screen() == "InterfaceLobby");
        Engine.Frames(30);
        Assert.True(CSSceneManager.s_instance.m_IsStory);
        Engine.Click(ModeTests.MapInfo(1001011), "BtnBegin");         // chapter 1-1 as the player's progress shows it (hard)
        Engine.Until(() => UnityEngine.Object.FindObjectOfType<CSInterfaceStory>() != null);
        CSInterfaceStory story = UnityEngine.Object.FindObjectOfType<CSInterfaceStory>();
        ArrayList lines = CSDatabase.instance.GetStoryByID(0, 1001011);
        UILabel talk = story.transform.Find("Object/Talk/Text").GetComponent<UILabel>();
        GameObject arrow = story.transform.Find("Object/Talk/Arrow").gameObject;
        Engine.Until(() => talk.text != "");

        Assert.False(arrow.activeSelf);
        Engine.Click(story, "Next");
        Assert.True(arrow.activeSelf);
        CSDatabase.StoryItem first = (CSDatabase.StoryItem)lines[0];
        Assert.Equal(CSLocalization.Get(first.m_Talk), talk.text);
        Assert.Equal(CSDatabase.instance.GetRoleInfoById(first.m_RoleL).m_name, story.transform.Find("Object/Name/Text").GetComponent<UILabel>().text);
        for (int i = 1; i < lines.Count; i++)
        {
            Engine.Click(story, "Next");
            Engine.Until(() => arrow.activeSelf);
            Assert.Equal(CSLocalization.Get(((CSDatabase.StoryItem)lines[i]).m_Talk), talk.text);
        }
        Engine.Click(story, "Next");

        Engine.Until(() => CSInterfaceFighting.s_instance != null && CSUIsManager.s_MainPanel == CSInterfaceFighting.s_instance.gameObject);
        Assert.Equal(1001011, CSGameManager.s_ChapterData.m_ID);
    }

    // A player past the first fights, at the level given, with the tutorials given done: the lobby shows the next unlock,
    // whose button starts its tutorial.
    static void Unlocked(int level, params TutorialType[] done)
    {
        long bits = Bit(TutorialType.BattleButton) | Bit(TutorialType.BattleFree1) | Bit(TutorialType.BattleAI);
        foreach (TutorialType type in done)
        {
            bits |= Bit(type);
        }
        NewPlayer(() => CSDataCenter.s_instance.SaveTutorial(bits));
        Engine.Until(() => CSDataCenter.m_PKHallRoad != null);
        Assert.False(CSDataCenter.s_instance.LoginComplete);
        CSDataCenter.m_PKHallRoad.LV = level;
        Engine.Until(() => CSMessageUnlock.s_instance != null && CSMessageUnlock.s_instance.gameObject.activeInHierarchy);
        Engine.Click(CSMessageUnlock.s_instance, "BtnOK");
        Engine.Until(() => CSTutorialManager.Instance.GetNowTutorial() != null && CSTutorialManager.Instance.GetNowTutorial().gameObject.activeInHierarchy);
        Engine.Frames(30);
    }

    // The program's start with the shipped settings (the tutorial on) to the new account's nickname; settings runs once
    // the account exists, for the device's saved state the test needs.
    static void NewPlayer(Action settings = null)
    {
        Engine.Reset();
        Program.CreateFirstScene();
        Engine.ChooseLanguage();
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

    // Frames until the tutorial's step of that name is shown over its screen, and a moment for the user to see it.
    static void Step(string name)
    {
        Engine.Until(() => CSTutorialManager.Instance.GetNowTutorial() != null && CSTutorialManager.Instance.GetNowTutorial().name == name
            && CSTutorialManager.Instance.GetNowTutorial().gameObject.activeInHierarchy);
        Engine.Frames(30);
    }

    // Each step in turn, clicked on its box once shown.
    static void Steps(params string[] names)
    {
        foreach (string name in names)
        {
            Step(name);
            ClickBox();
        }
    }

    // The steps into the hall, the slot's gear, the details of the one listed below the worn one and its button, confirmed:
    // the gear whose details were shown, with its stars before.
    static CSDatabase.InventoryInfo GearConfirmed(string slot, string button, out int stars)
    {
        Steps("Hall", slot, "Hints");
        Step(button);
        CSDatabase.InventoryInfo gear = CSUIEquipInfoPanel.instance.inventoryInfo;
        stars = gear.m_lv;
        ClickBox();
        Steps("Confirm");
        return gear;
    }

    // The tutorial is over and saved on the device as finished.
    static void Saved(TutorialType type)
    {
        Assert.False(CSTutorialManager.Instance.IsInTutorial());
        Assert.NotEqual(0L, CSDataCenter.s_instance.GetTutorial() & Bit(type));
    }

    // The next unlock's message, whose button takes the player to the lobby, where its tutorial starts.
    static void NextStarts(TutorialType next)
    {
        Engine.Until(() => CSMessageUnlock.s_instance.gameObject.activeInHierarchy);
        Engine.Click(CSMessageUnlock.s_instance, "BtnOK");
        Engine.Until(() => CSTutorialManager.Instance.GetNowTutorial() != null && CSTutorialManager.Instance.GetNowTutorial().gameObject.activeInHierarchy);
        Assert.Equal(next, CSTutorialManager.Instance.GetNowTutorialType());
        Assert.Equal("InterfaceLobby", Screen());
    }

    // The top bar's return, and a moment for the screen before.
    static void Back()
    {
        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/Return");
        Engine.Frames(60);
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
