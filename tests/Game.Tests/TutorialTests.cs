using System;
using System.Collections;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The tutorials, switched on by the shipped settings: after the login the loading shows the new player's introduction
// (Tutorial_Introductionl) and starts the first tutorial (BattleButton), whose next step waits on the dream fight's screen;
// the dream chapters' map follows, then the lobby shows each feature its level unlocks, whose button starts its tutorial.
// Each step is passed as the user passes it: by a click on its box, which reaches the object under it.
[Collection("Engine")]
public class TutorialTests
{
    // A new player plays from the program's start as a user plays: the introduction, the dream chapters and each tutorial
    // the lobby then offers, in the order offered, each step passed by a click on its box (on a step without one, on what
    // its words point at), the fights between fought. The game server, or offline the device, keeps the tutorials done:
    // the next start goes back to the dream chapters, the one after to the lobby. Offline it is at the offline player's
    // level, which offers the rest: the combo's goes on into its fight, the blueprint's follows. Online she fights there the
    // chapters the map offers, each for its exp and AP (short of AP, the AP screen's drinks, then its purchases), to level 3,
    // whose tutorials and level 2's the next start offers.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NewPlayerPlaysEachTutorialOfferedToItsEndByItsSteps(bool online)
    {
        long first = Bit(TutorialType.BattleButton) | Bit(TutorialType.EquipGloves) | Bit(TutorialType.EquipShoes) | Bit(TutorialType.Lottery);
        Engine.Reset();
        string device = Application.persistentDataPath;
        int port = 0;
        GameServer server = online ? Engine.StartServer(out port) : null;
        try
        {
            for (int start = 0; start < (online ? 4 : 3); start++)
            {
                if (start > 0)
                {
                    Engine.Reset();
                    Application.persistentDataPath = device;
                }
                Program.CreateFirstScene();
                Engine.ChooseLanguage();
                Engine.Until(() => CSInterfaceLogin.s_instance != null);
                Engine.Frames(1);
                Engine.Until(() => CSInterfaceLogin.s_instance.transform.Find("BtnLogin").gameObject.activeSelf);
                CSNetwork world = CSDatabase.instance.GetNetworkInfoDataByID(online ? OfflineGame.OnlineWorld : OfflineGame.OfflineWorld).Copy();
                if (online)
                {
                    world.m_IP = "127.0.0.1:" + port;
                }
                CSNetworkManager.s_instance.SetNetwork(world);
                Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
                if (start == 0)
                {
                    Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/First/BtnFastLogin");
                    Engine.CreatePlayer();
                }
                else
                {
                    Engine.Click(CSInterfaceLogin.s_instance, Shown("InterfaceLogin/LoginPanel/Second_Binding") ? "LoginPanel/Second_Binding/btn_Login" : "LoginPanel/Second_NoBinding/btn_Login");
                }
                Play();
                for (int fights = 0; online && start == 2 && CSDataCenter.m_PKHallRoad.LV < 3; fights++)
                {
                    Assert.True(fights < 40, "no level 3 after 40 fights");
                    CSInterfaceMapInfo map = ModeTests.MapInfo(CSDataCenter.m_PKHallRoad.ChapterLevel_General);    // the chapters on, as the map offers them
                    Engine.Click(map, "BtnBegin");
                    while (Shown("InterfaceMessage/ChooseAP"))         // short of AP: the AP screen's drink while she has one, else its purchase
                    {
                        Engine.Click(CSMessageChooseAP.s_instance, CSDatabase.instance.GetApIem().Amount > 0 ? "BtnUse" : "BtnBuy");
                        Engine.Until(() => !Shown("InterfaceMessage/ChooseAP"));
                        Engine.Click(map, "BtnBegin");
                    }
                    Play();
                }
                if (start == 0)
                {
                    // the first fight's reward, put on by the gloves' and the shoes' tutorials (a later offline start rebuilds the player)
                    Assert.False(CSTutorialManager.Instance.IsInTutorial());
                    Assert.Equal(first, CSTutorialManager.Instance.FinishValue);
                    Assert.Equal("0103007", CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Gloves]);
                    Assert.Equal("0105007", CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Shoes]);
                }
            }
        }
        finally
        {
            if (server != null)
            {
                server.Stop();
            }
        }

        long level2 = first | Bit(TutorialType.BattleFree1) | Bit(TutorialType.BattleAI) | Bit(TutorialType.EquipSuit) | Bit(TutorialType.TrainBaseAttribute)
            | Bit(TutorialType.ChangeRole) | Bit(TutorialType.BoxingCombo);
        long level3 = level2 | Bit(TutorialType.TrainSkill) | Bit(TutorialType.ExchangeCoin);
        Assert.Equal(online ? level3 : level3 | Bit(TutorialType.EquipStarUp) | Bit(TutorialType.KnowBlueprint), CSTutorialManager.Instance.FinishValue);
        Assert.False(CSTutorialManager.Instance.IsInTutorial());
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

    // Frames of one start, with what the user clicks as it shows, until nothing asks for a click for a while.
    static void Play()
    {
        CSTutorial clicked = null;
        for (int idle = 0; idle < 600; idle++)
        {
            Engine.Frames(1);
            Thread.Sleep(1);
            if (Application.loadedLevelName == "Game" && CSGameManager.s_instance == null)
            {
                FightTests.GameScene();
            }
            if (CSGameManager.s_instance != null && CSGameManager.s_instance.m_RolePlayer != null && CSGameManager.s_GameState != GAMESTATE.GAMELEAVE
                && !CSTutorialManager.Instance.IsInTutorial())
            {
                Fight();
                idle = 0;
            }
            if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorial().name == "Combo" && CSCombinationPunchNew.s_instance.IsShow())
            {
                Combo();
            }
            if (Time.frameCount % 20 == 0 && ClickNext(ref clicked))
            {
                idle = 0;
            }
        }
    }

    // The user's next click: the box of the tutorial's step once shown (on a step without one, what its words point at:
    // the introduction's talk, the map's arrowed chapter), else what the screen asks for: the draw's result and the star-up's closed, the
    // unlock's button, the fight's Next, a fight's button and the dream map's arrowed chapter, the top bar's return (none of
    // these while the loading covers the screen).
    static bool ClickNext(ref CSTutorial clicked)
    {
        CSTutorial step = CSTutorialManager.Instance.GetNowTutorial();
        CSMapGeneralButton chapter = UnityEngine.Object.FindObjectsByType<CSMapGeneralButton>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
            .FirstOrDefault(button => button.m_Target.activeInHierarchy);
        GameObject screen = CSUIsManager.s_MainPanel;
        if (step != null && step.gameObject.activeInHierarchy && step != clicked)
        {
            if (step.m_ClickBox == null && Shown("Tutorial_Introductionl/Talk"))
            {
                Engine.Click(screen, "Talk");
                return true;
            }
            if (step.m_ClickBox == null && chapter == null)
            {
                if (!CSTutorialScript.s_instance.transform.Find("Mask/Collision").gameObject.activeInHierarchy)
                {
                    return false;
                }
                Engine.Click(CSTutorialScript.s_instance, "Mask/Collision");     // a step that waits for a tap anywhere
                clicked = step;
                return true;
            }
            Engine.Click(step.m_ClickBox != null ? step.m_ClickBox : (Component)chapter, "");
            clicked = step;
            return true;
        }
        bool tutorial = CSTutorialManager.Instance.IsInTutorial();
        if (!tutorial && chapter != null && chapter.m_ChapterInfoData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            Engine.Click(chapter, "");
            return true;
        }
        string[] buttons = { "InterfaceLottery/MessageItem/ItemPanel/BtnClose", "InterfaceMessage/StarUp/BtnOK", "InterfaceMessage/InterfaceMessageUnlock/BtnOK", "InterfaceStory/Next", screen.name + "/Box/BtnNext",
                             "InterfaceFighting/BtnFightManual", screen.name == "InterfaceLobby" ? "" : "InterfaceBasicInfo/All/Return" };
        bool loading = CSInterfaceLoading.s_instance != null && CSInterfaceLoading.s_instance.GetVisible();
        string button = buttons.Take(tutorial ? 2 : loading ? 0 : buttons.Length).FirstOrDefault(path => path.Length > 0 && Shown(path));
        if (button != null)
        {
            GameObject.Find(button).SendMessage("OnClick");
        }
        return button != null;
    }

    // The fight, as the engine plays the fighters' clips: a punch lands at its clip's hit and ends at its finish, as the
    // other clips end; the player jabs (the keyboard's Q) whenever she stands free, and taps to get up.
    static void Fight()
    {
        if (Input.GetKey(KeyCode.Q))
        {
            Host.Release(KeyCode.Q);
        }
        else if (CSGameManager.s_GameState == GAMESTATE.GAMEING && CSGameManager.s_instance.m_RolePlayer.CurrentStateIndex == (int)ROLE_STATE.IDLE
            || CSGameManager.s_GameState == GAMESTATE.GAME_KO)
        {
            Host.Press(KeyCode.Q);
        }
        foreach (CSRoleStateManager fighter in new[] { CSGameManager.s_instance.m_RolePlayer, CSGameManager.s_instance.m_RoleEnemy })
        {
            ROLE_STATE state = (ROLE_STATE)fighter.CurrentStateIndex;
            if (state == ROLE_STATE.JAB || state == ROLE_STATE.HOOK || state == ROLE_STATE.UPPER)
            {
                fighter.gameObject.SendMessage("OnHit", "FX_Hit_01,1,1", SendMessageOptions.DontRequireReceiver);
            }
            if (state != ROLE_STATE.IDLE && state != ROLE_STATE.BLOCK && state != ROLE_STATE.KOLOSE)
            {
                fighter.gameObject.SendMessage("OnFinish", "", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // The combo its panel shows (the boxer's first in the tutorial), punched a key a frame: jab Q, hook W, uppercut E; the
    // panel stays shown to the last punch.
    static void Combo()
    {
        foreach (CSDatabase.FISTTYPE fist in CSDatabase.instance.GetCombineDataByRoleID(CSDataCenter.m_PKRoleInfo.RoleID)[0].m_Command)
        {
            KeyCode key = fist == CSDatabase.FISTTYPE.JAB ? KeyCode.Q : fist == CSDatabase.FISTTYPE.HOOK ? KeyCode.W : KeyCode.E;
            Host.Press(key);
            Engine.Frames(1);
            Host.Release(key);
            Engine.Frames(1);
            Assert.True(CSCombinationPunchNew.s_instance.IsShow());
        }
    }

    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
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

    static long Bit(TutorialType type)
    {
        return 1L << ((int)type - 1);
    }

    static string Screen()
    {
        return CSUIsManager.s_MainPanel == null ? null : CSUIsManager.s_MainPanel.name;
    }
}
