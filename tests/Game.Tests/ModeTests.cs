using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The game modes' jobs through their screens and CSGameManager, in the offline world (each reply is the
// pseudo reply the game builds itself), then the refusals and the server's defeat notice through the game-server stand-in.
[Collection("Engine")]
public class ModeTests
{
    /// <summary>
    /// The chapter is marked unpassed before the fight starts, so the m_IsPass assertion shows that
    /// starting the fight is what sets it.
    /// </summary>
    [Fact]
    public void FightStartedFromTheChapterSpendsTheEntryAPAndLoadsTheGameScene()
    {
        OfflineGame.Login();
        CSDataManager.s_instance.SaveShowStory(0);
        PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
        CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(1001021);
        chapter.m_IsPass = false;
        Engine.Click(MapInfo(chapter.m_ID), "BtnBegin");
        Engine.Until(() => CSInterfaceFighting.s_instance != null && CSUIsManager.s_MainPanel == CSInterfaceFighting.s_instance.gameObject);
        Engine.Frames(30);
        // The fight panel must be fully shown before AP is read, so the later difference measures
        // only what the fight button charged.
        Assert.False(CSInterfaceFighting.s_instance.transform.Find("AbilityPlayer").gameObject.activeSelf);     // the elite fights' HP
        int ap = gym.AP;

        Engine.Click(CSInterfaceFighting.s_instance, "BtnFightManual");

        // Starting a chapter charges only m_AP_Fail. With 50 AP and an m_AP_Fail of 1, for
        // example, AP reads 49 before the Game scene has even loaded.
        Assert.Equal(ap - chapter.m_AP_Fail, gym.AP);
        Assert.True(chapter.m_IsPass);
        Engine.Until(() => Application.loadedLevelName == "Game");
    }

    /// <summary>
    /// Sets CSGameManager's chapter and NPC statics directly, as the chapter screen would, then
    /// reports a forced win.
    /// </summary>
    [Fact]
    public void WonChapterReportRaisesLevelPaysCoinsKeepsStarsAndChargesAP()
    {
        OfflineGame.Login();
        PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
        CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(1001021);
        // The stars are zeroed so that the final assertion shows the report wrote them.
        chapter.m_Evaluate[0] = chapter.m_Evaluate[1] = chapter.m_Evaluate[2] = 0;
        CSGameManager.s_ChapterData = chapter;
        CSGameManager.s_FightingNpcInfo = CSDatabase.instance.GetNpcInfoById(chapter.m_NPCID);
        CSGameManager game = Fight();
        // Exp is one short of the level's threshold T, so any chapter exp E levels up and carries
        // over. T - 1 + E gives a level one higher with E - 1 exp left.
        gym.Exp = CSDatabase.instance.GetHallroadExp(gym.LV) - 1;
        int lv = gym.LV, ap = gym.AP, coins = gym.Coin_General;
        game.m_RolePlayer.ChangeState((int)ROLE_STATE.WIN);

        // SendPacket is invoked by name on the manager's object. The assertions follow with no
        // wait, so the offline reply is applied inside this call.
        game.gameObject.SendMessage("SendPacket");

        Assert.Equal(lv + 1, gym.LV);
        Assert.Equal(chapter.m_Exp_Hallroad - 1, gym.Exp);
        // The report charges m_AP_Need but refunds the m_AP_Fail paid at entry. With a need of 6
        // and a fail cost of 1, AP drops by a net 5.
        Assert.Equal(ap - chapter.m_AP_Need + chapter.m_AP_Fail, gym.AP);
        Assert.Equal(3, game.m_Coin.Count);
        Assert.Equal(coins + game.m_Coin.Sum(), gym.Coin_General);
        Assert.Contains(game.m_GameEvaluate, score => score != 0);
        // The stars won are written into the chapter's first three evaluation slots, in the same
        // order.
        Assert.Equal(game.m_GameEvaluate, chapter.m_Evaluate.Take(3));
    }

    [Fact]
    public void MapSweepSpendsATicketAndAPAndPaysTheChaptersRewards()
    {
        OfflineGame.Login();
        PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
        CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(1001021);
        CSInterfaceMapInfo info = MapInfo(chapter.m_ID);
        // Sweeping depends on the offline world's save having three of the five star objects lit
        // on this chapter.
        Assert.Equal(new[] { true, true, true, false, false }, Chapter(chapter.m_ID).m_Evaluate.Select(star => star.gameObject.activeInHierarchy));   // its 3 stars won
        // Exp is zeroed so that it ends at exactly the chapter's exp reward, with no level-up to
        // fold it.
        gym.Exp = 0;
        int tickets = CSDatabase.instance.GetPassTicket().Amount, ap = gym.AP, coins = gym.Coin_General, played = chapter.m_DayAccTimes;

        Engine.Click(info, "Straight/BtnOne");

        Assert.Equal(tickets - 1, CSDatabase.instance.GetPassTicket().Amount);
        Assert.Equal(ap - chapter.m_AP_Need, gym.AP);
        Assert.Equal(chapter.m_Exp_Hallroad, gym.Exp);
        // The sweep counts as one of today's plays, the same counter the reset test exhausts.
        Assert.Equal(played + 1, chapter.m_DayAccTimes);
        UILabel gold = info.transform.Find("Reward/Coin").GetComponent<UILabel>();
        // The coin reward is read back from the panel's own label, so the test needs no knowledge
        // of the payout formula.
        Assert.Equal(coins + int.Parse(gold.text), gym.Coin_General);
        // The ticket label is rendered as "x " followed by the count left.
        Assert.Equal("x " + (tickets - 1), info.transform.Find("Ticket").GetComponent<UILabel>().text);
    }

    [Fact]
    public void PlayedOutHardChapterIsResetForDiamonds()
    {
        OfflineGame.Login();
        PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
        CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(1001021);
        // All of today's plays are used and none have been reset, which is what makes the reset
        // button show.
        chapter.m_DayAccTimes = chapter.m_Times;
        chapter.m_DayResetTimes = 0;
        CSInterfaceMapInfo info = MapInfo(chapter.m_ID);
        GameObject reset = info.transform.Find("BtnReset").gameObject;
        Assert.True(reset.activeSelf);
        // Cost index 0 of ResetLevel is the price of the first reset of the day.
        int diamonds = gym.Coin_Virtual, cost = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, 0).m_Cost;

        // With no plays left, the begin button asks for a reset rather than starting a fight, and
        // the choose dialog's OK confirms it.
        Engine.Click(info, "BtnBegin");
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");

        Assert.Equal(0, chapter.m_DayAccTimes);
        Assert.Equal(1, chapter.m_DayResetTimes);
        Assert.Equal(diamonds - cost, gym.Coin_Virtual);
        // After one reset the button hides again, since plays remain.
        Assert.False(reset.activeSelf);
    }

    [Fact]
    public void BeatenLobbyNpcReportedOfflineGivesAPAndLeavesTheLobby()
    {
        OfflineGame.Login();
        CSDataCenter data = CSDataCenter.s_instance;
        PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
        // BeatenNpc must run before Lobby, because Lobby's ShowNPC shows the NPC data that
        // BeatenNpc creates.
        BeatenNpc();
        CSInterfaceNPC panel = Lobby();
        int ap = gym.AP;

        Engine.Click(panel, "BtnOK");

        // The 2 AP granted is the same 2 that the message's "##" placeholder is filled with, in
        // the message colour.
        Assert.Equal(ap + 2, gym.AP);
        Assert.Null(data.m_NpcData);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(Localization.Get("GetAP").Replace("##", CSMessage.s_Color + "2[-]"), CSMessageClick.s_instance.m_Message.text);
    }

    // The arena's opponents (the offline world's, ranks 1, 50 and 100) shown for the player's team; the second one's portrait
    // held shows her, her battle button opens the fight's preparation screen, whose fight button starts the fight; a win
    // takes her rank and is logged.
    [Fact]
    public void WonArenaFightReportTakesTheOpponentsRankAndLogsTheFight()
    {
        // data is assigned inside the setup callback handed to OpenArena, so it is only read after
        // that call returns.
        CSDataCenter data = null;
        CSInterfacePVP arena = PvpTests.OpenArena(() =>
        {
            data = CSDataCenter.s_instance;
            data.m_PVP_Role = CSDataCenter.m_PKRoleInfo.RoleID;
            // Rank 120 sits below the opponent at rank 50. Taking her rank moves the player 120 →
            // 50, which is the 70 expected in m_RankChange and in the record.
            data.m_PVP_Rank = 120;
            data.m_PVP_Win = 3;
            data.m_IsGetPvpRecord = true;
        });
        string name = arena.transform.Find("Opponents/Opponent1/Object/RoleName").GetComponent<UILabel>().text;
        // Holding the portrait opens the player popup, and releasing it closes it before the
        // battle button is clicked.
        PvpTests.Press(arena.gameObject, "Opponents/Opponent1/Object/RoleIcon", true);
        Assert.Equal(name, CSMessageRolePVP.s_instance.m_PlayerName.text);
        Assert.Equal("50", CSMessageRolePVP.s_instance.m_Rank.text);
        PvpTests.Press(arena.gameObject, "Opponents/Opponent1/Object/RoleIcon", false);
        Engine.Click(arena, "Opponents/Opponent1/Object/Battle");
        Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceFighting");
        Engine.Click(CSUIsManager.s_MainPanel, "BtnFightManual");
        Engine.Until(() => Application.loadedLevelName == "Game");
        // Entering the fight already spends one of the day's arena attempts, before any result is
        // reported.
        Assert.Equal(CSDataCenter.s_PVP_TimesMax - 1, data.m_PVP_Times);
        CSGameManager game = Fight();
        game.m_RolePlayer.ChangeState((int)ROLE_STATE.WIN);

        game.gameObject.SendMessage("SendPacket");

        Assert.Equal(50, data.m_PVP_Rank);
        Assert.Equal(4, data.m_PVP_Win);
        Assert.Equal(70, game.m_RankChange);
        // The newest fight record is the last entry of m_PVP_RecordData.
        CSPVP_PlayerData record = (CSPVP_PlayerData)data.m_PVP_RecordData[data.m_PVP_RecordData.Count - 1];
        Assert.Equal(name, record.m_RoleName);
        Assert.Equal(70, record.m_Change);
    }

    [Fact]
    public void WonEliteStageReportAdvancesTheStagePaysCoinsAndKeepsTheHPLeft()
    {
        OfflineGame.Login();
        PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
        // The elite progress is set to 0, so the stage fought is whatever
        // GetFirstEliteBattleChapterData returns. Winning it sets the progress to that stage's id
        // plus one.
        gym.ChapterLevel_EliteBattle = 0;
        Engine.Click(CSInterfaceLobby.s_instance, "ELITE/Button");
        Engine.Until(() => CSUIsManager.s_MainPanel != null && CSUIsManager.s_MainPanel.name == "InterfaceElite");
        CSInterfaceElite elite = CSUIsManager.s_MainPanel.GetComponent<CSInterfaceElite>();
        // The battle button is clicked only once the stage's rival NPC info has loaded.
        Engine.Until(() => CSDatabase.instance.GetFirstEliteBattleChapterData().m_EliteNpcInfo != null);
        Engine.Click(elite, "BtnBattle");
        CSGameManager game = Fight();
        int coins = gym.Coin_General;
        // Leaving 40% durability is reported as an EliteHP of 40, a whole-number percent.
        game.m_RolePlayer.m_RoleData.Durable = game.m_RolePlayer.m_RoleData.m_DurableLimit * 0.4f;
        game.m_RolePlayer.ChangeState((int)ROLE_STATE.WIN);

        game.gameObject.SendMessage("SendPacket");

        Assert.Equal(CSDatabase.instance.GetFirstEliteBattleChapterData().m_ID + 1, gym.ChapterLevel_EliteBattle);
        Assert.InRange(game.m_EliteBattleCoin, 1000, 4999);
        Assert.Equal(coins + game.m_EliteBattleCoin, gym.Coin_General);
        Assert.Equal(40, CSDataCenter.m_PKRoleInfo.EliteHP);
        // The beaten rival's stored HP drops to 0.
        Assert.Equal(0, CSGameManager.s_ChapterData.m_EliteNpcInfo.EliteHP);
    }

    // The next elite fight after a won one: the pre-fight screen shows the player's HP (percent of durability) and rage
    // as the won fight reported them and the rival's as the server keeps them, with all the fight-mode buttons; the
    // fight starts each fighter at those.
    [Fact]
    public void NextEliteFightStartsWithTheHPAndRageThePreFightScreenShows()
    {
        Engine.Reset();
        int port;
        GameServer server = Serve(out port, replies =>
        {
            replies["GetEliteBattleRivalC2S"]["rival"]["hp"] = 60;
            replies["GetEliteBattleRivalC2S"]["rival"]["anger"] = 20;
        });
        try
        {
            OfflineGame.LoginOnline(port);
            CSDataCenter.m_PKHallRoad.LV = 10;                  // the elite championship opens at gym level 10
            Engine.Click(CSInterfaceLobby.s_instance, "ELITE/Button");
            Engine.Click(ElitePreFight(), "BtnFightManual");
            CSGameManager game = Fight();
            Engine.Until(() => CSGameManager.s_GameState == GAMESTATE.GAMEING);
            game.m_RolePlayer.m_RoleData.Durable = game.m_RolePlayer.m_RoleData.m_DurableLimit * 0.8f;    // won with 80% HP and 30 rage
            game.m_RolePlayer.m_RoleData.Rage = 30;
            game.m_RolePlayer.ChangeState((int)ROLE_STATE.WIN);
            game.gameObject.SendMessage("SendPacket");
            // The elite win panel's next button leads back into the elite screen, which
            // ElitePreFight then waits on.
            Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceGameOver_WinElite");
            Engine.Frames(30);
            Engine.Click(CSUIsManager.s_MainPanel, "Box/BtnNext");

            Transform screen = ElitePreFight();
            string[] shown = new[] { "AbilityPlayer/HP", "AbilityPlayer/Rage", "AbilityEnemy/HP", "AbilityEnemy/Rage" }
                .Select(label => screen.Find(label).GetComponent<UILabel>().text).ToArray();
            Assert.Equal(new[] { "80%", "30", "60%", "20" }, shown);
            Assert.All(new[] { "BtnFightManual", "BtnFightAuto", "AutoOption" }, button => Assert.True(screen.Find(button).gameObject.activeSelf));
            Engine.Click(screen, "BtnFightManual");
            game = Fight();

            CSRoleFightInfo player = game.m_RolePlayer.m_RoleData, rival = game.m_RoleEnemy.m_RoleData;
            // Each fighter's starting values are formatted as the screen shows them and compared
            // in the same order: player HP, player rage, rival HP, rival rage. A PercentDurable of
            // 0.8, for example, gives "80%".
            Assert.Equal(shown, new[] { player, rival }.SelectMany(fighter => new[] { Mathf.RoundToInt(fighter.PercentDurable * 100f) + "%", fighter.Rage.ToString() }));
        }
        finally
        {
            server.Stop();
        }
    }

    // An elite stage lost, the rival left at 60% with 20 rage: the stage is kept, and fought again she starts from them, as
    // the pre-fight screen shows, online (the server keeps her) and offline (the rivals drawn are kept). The player, left
    // at 0% with her rage, cannot fight by hand; the automatic fight starts.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LostEliteStageIsFoughtAgainFromTheHPAndRageLeft(bool online)
    {
        Engine.Reset();
        int port = 0;
        // Offline, port stays 0 and server stays null, which is why finally only stops a server
        // that was started.
        GameServer server = online ? Engine.StartServer(out port) : null;
        try
        {
            if (online)
            {
                OfflineGame.LoginOnline(port);
            }
            else
            {
                OfflineGame.Login();
            }
            CSDataCenter.m_PKHallRoad.LV = 10;                  // the elite championship opens at gym level 10
            Engine.Click(CSInterfaceLobby.s_instance, "ELITE/Button");
            // The stage object is captured before the fight so that its rival's name can be
            // compared after the loss.
            CSDatabase.ChapterInfo stage = CSDatabase.instance.GetFirstEliteBattleChapterData();
            Engine.Click(ElitePreFight(), "BtnFightManual");
            CSGameManager game = Fight();
            Engine.Until(() => CSGameManager.s_GameState == GAMESTATE.GAMEING);
            string rival = stage.m_ElitePlayerInfo.m_RoleName;
            game.m_RolePlayer.m_RoleData.Rage = 30;
            game.m_RoleEnemy.m_RoleData.Durable = game.m_RoleEnemy.m_RoleData.m_DurableLimit * 0.6f;
            game.m_RoleEnemy.m_RoleData.Rage = 20;
            // Ending the game with ROLE_TYPE.PLAYER is a loss, as the "InterfaceGameOver_Lose"
            // panel awaited below shows. The rival's durability and rage set just before are what
            // stay stored.
            game.OnGameOverEvent(ROLE_TYPE.PLAYER);
            game.OnGameOverShowUI();
            Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceGameOver_Lose");
            Assert.Equal(stage.m_ID, CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle);
            Engine.Frames(30);
            Engine.Click(CSUIsManager.s_MainPanel, "Box/BtnNext");

            Transform screen = ElitePreFight();
            // The same rival is kept for the retry, both online and offline.
            Assert.Equal(rival, stage.m_ElitePlayerInfo.m_RoleName);
            string[] shown = new[] { "AbilityPlayer/HP", "AbilityPlayer/Rage", "AbilityEnemy/HP", "AbilityEnemy/Rage" }
                .Select(label => screen.Find(label).GetComponent<UILabel>().text).ToArray();
            Assert.Equal(new[] { "0%", "30", "60%", "20" }, shown);
            Engine.Click(screen, "BtnFightManual");
            // After 60 frames with the player at 0%, the manual button has not loaded the Game
            // scene.
            Engine.Frames(60);
            Assert.NotEqual("Game", Application.loadedLevelName);
            // Choosing the auto options in order (fist, then Jab, then mode, then Attack) before
            // BtnFightAuto is what lets the automatic fight start.
            foreach (string option in new[] { "AutoOption/BtnFist", "AutoOption/FistOption/Jab", "AutoOption/BtnMode", "AutoOption/ModeOption/Attack", "BtnFightAuto" })
            {
                Engine.Click(screen, option);
            }
            Engine.Until(() => Application.loadedLevelName == "Game");
            game = Fight();

            Assert.Equal(new[] { 0.6f, 20f }, new[] { game.m_RoleEnemy.m_RoleData.PercentDurable, game.m_RoleEnemy.m_RoleData.Rage });
        }
        finally
        {
            if (server != null)
            {
                server.Stop();
            }
        }
    }

    [Fact]
    public void RefusedRepliesReachTheirHandlersAndChangeNothing()
    {
        Engine.Reset();
        int port;
        // These four requests are each answered with res 1002, one per step below.
        GameServer server = Serve(out port, "PlayChapterC2S", "StraightAheadChapterC2S", "ReportPassersC2S", "ReportChapterC2S");
        try
        {
            OfflineGame.LoginOnline(port);
            PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
            CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(1001020);
            CSDataManager.s_instance.SaveShowStory(0);
            // Three tickets and two stars make the sweep possible, so any unchanged count comes
            // from the refusal.
            CSDatabase.instance.GetPassTicket().Amount = 3;
            chapter.m_Evaluate[0] = chapter.m_Evaluate[1] = 1;      // two stars won: the chapter may be swept
            int ap = gym.AP, lv = gym.LV, exp = gym.Exp, coins = gym.Coin_General;

            CSInterfaceMapInfo info = MapInfo(chapter.m_ID);
            Engine.Click(info, "Straight/BtnOne");
            // A refusal shows the localized key made from the packet's name without "C2S",
            // followed by "_1002".
            Engine.Until(() => Shown("StraightAheadChapter_1002"));
            Assert.Equal(3, CSDatabase.instance.GetPassTicket().Amount);

            Engine.Click(info, "BtnBegin");
            Engine.Until(() => CSInterfaceFighting.s_instance != null && CSUIsManager.s_MainPanel == CSInterfaceFighting.s_instance.gameObject);
            Engine.Frames(30);
            Engine.Click(CSInterfaceFighting.s_instance, "BtnFightManual");
            Engine.Until(() => Shown("PlayChapter_1002"));
            Engine.Frames(30);
            // A refused PlayChapter leaves the Game scene unloaded.
            Assert.NotEqual("Game", Application.loadedLevelName);

            BeatenNpc();
            Engine.Click(CSInterfaceFighting.s_instance, "BtnReturn");
            Engine.Frames(30);
            CSInterfaceNPC panel = Lobby();
            Engine.Click(panel, "BtnOK");
            Engine.Until(() => Shown("ReportPassers_1002"));
            // A refused ReportPassers keeps the NPC data that an accepted report clears.
            Assert.NotNull(CSDataCenter.s_instance.m_NpcData);

            CSGameManager.s_ChapterData = chapter;
            CSGameManager.s_FightingNpcInfo = CSDatabase.instance.GetNpcInfoById(chapter.m_NPCID);
            CSGameManager game = Fight();
            game.m_RolePlayer.ChangeState((int)ROLE_STATE.WIN);
            game.gameObject.SendMessage("SendPacket");
            // A refused chapter report shows Mes_ConnectBroken rather than a per-packet key.
            Engine.Until(() => Shown("Mes_ConnectBroken"));

            Assert.Equal(ap, gym.AP);
            Assert.Equal(lv, gym.LV);
            Assert.Equal(exp, gym.Exp);
            Assert.Equal(coins, gym.Coin_General);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void DefeatNoticePushedByTheServerDropsTheArenaRank()
    {
        Engine.Reset();
        int port;
        GameServer server = Serve(out port);
        try
        {
            OfflineGame.LoginOnline(port);
            CSDataCenter data = CSDataCenter.s_instance;
            // The notice's variation of -5 moves the rank number 40 → 45, and its fail count of 3
            // replaces m_PVP_Lose.
            data.m_PVP_Rank = 40;
            data.m_PVP_Lose = 2;
            // The record list is cleared and the change flag reset, so the wait below ends on this
            // notice's handling alone.
            data.m_PVP_RecordData.Clear();
            data.m_PvpLogChange = false;

            server.Push("BulletinBattleFailS2C", "{ \"ctime\": 1735689600000, \"opponent_auid\": \"1110910579\", \"opponent_name\": \"Rival\", " +
                "\"opponent_rid\": \"1100002\", \"opponent_lv\": 12, \"variation\": -5, \"fail\": 3 }");
            Engine.Frames(41, 1f);
            Engine.Until(() => data.m_PvpLogChange);

            Assert.Equal(45, data.m_PVP_Rank);
            Assert.Equal(3, data.m_PVP_Lose);
            // Handling the notice raises the log flag but adds no record.
            Assert.Empty(data.m_PVP_RecordData);
        }
        finally
        {
            server.Stop();
        }
    }

    // An NPC turns up after a chapter (NPCs switched on by the remote config) and is beaten (CSInterfaceGameOver_WinNPC).
    static void BeatenNpc()
    {
        CSSceneManager.s_instance.m_IsNPC = true;
        CSDataCenter.s_instance.m_ShowNPC = true;
        // Clearing first means CreateNPC starts from no previous NPC.
        CSDataCenter.s_instance.ClearNPC();
        CSDataCenter.s_instance.CreateNPC(CSDatabase.instance.GetChapterInfoById(1001020));
        // CreateNPC picks a random open role; chapter_info has NPC chapters only for 1100001-1100003.
        CSDataCenter.s_instance.m_NpcData.m_Role = "1100002";
        // The NPC is marked dead, which is what the lobby's NPC panel then pays AP for.
        CSDataCenter.s_instance.SetNPCIsDead();
    }

    // The lobby (the top bar's return pressed until it shows), showing the NPC as it does when it opens; a click on
    // the NPC walking there opens her panel.
    static CSInterfaceNPC Lobby()
    {
        // Return is pressed at most five times, with 30 frames between presses, stopping as soon
        // as the lobby exists.
        for (int i = 0; i < 5 && CSInterfaceLobby.s_instance == null; i++)
        {
            Engine.Click(CSInterfaceBasicInfo.s_instance, "All/Return");
            Engine.Frames(30);
        }
        CSInterfaceLobby.s_instance.ShowNPC();
        Engine.Frames(30);
        // An empty path clicks the component's own object, here the NPC walking in the lobby.
        Engine.Click(CSInterfaceLobby.s_instance.GetComponentInChildren<CSMapAI>(), "");
        return CSInterfaceLobby.s_instance.transform.Find("NpcMessage").GetComponent<CSInterfaceNPC>();
    }

    // The chapter's information panel, opened by the chapter's button on the story map of the lobby's fight button.
    internal static CSInterfaceMapInfo MapInfo(int chapter)
    {
        Engine.Click(CSInterfaceLobby.s_instance, "FIGHTING/Button");
        Engine.Until(() => Chapter(chapter) != null);
        Engine.Frames(30);
        Engine.Click(Chapter(chapter), "");
        // The info panel is found by type, so the test assumes only one is open at a time.
        Engine.Until(() => UnityEngine.Object.FindObjectOfType<CSInterfaceMapInfo>() != null);
        Engine.Frames(30);
        return UnityEngine.Object.FindObjectOfType<CSInterfaceMapInfo>();
    }

    // The button a map shows for a chapter.
    internal static CSMapGeneralButton Chapter(int id)
    {
        // Inactive buttons are excluded so that a hidden map's buttons do not match. With no match
        // the result is null, which MapInfo's wait relies on.
        return UnityEngine.Object.FindObjectsByType<CSMapGeneralButton>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
            .FirstOrDefault(button => button.m_ChapterInfoData != null && button.m_ChapterInfoData.m_ID == id);
    }

    // The elite screen, once it shows its rival, and its battle button: the fight's preparation screen.
    internal static Transform ElitePreFight()
    {
        // An empty RivalName label means the rival has not loaded yet.
        Engine.Until(() => CSUIsManager.s_MainPanel != null && CSUIsManager.s_MainPanel.name == "InterfaceElite"
            && CSUIsManager.s_MainPanel.transform.Find("RivalName").GetComponent<UILabel>().text != "");
        Engine.Click(CSUIsManager.s_MainPanel, "BtnBattle");
        Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceFighting");
        Engine.Frames(30);
        return CSUIsManager.s_MainPanel.transform;
    }

    // The "Game" scene, started on the chapter and opponent the screens have set.
    static CSGameManager Fight()
    {
        CSGameManager game = FightTests.GameScene();
        // One frame lets the scene's start logic run before the manager is used.
        Engine.Frames(1);
        return game;
    }

    // The game-server stand-in on a free port with the shipped replies, the named packets refused with res 1002.
    static GameServer Serve(out int port, params string[] refused)
    {
        return Serve(out port, replies =>
        {
            foreach (string packet in refused)
            {
                // A refused packet's whole reply is replaced by just {"res": 1002}.
                replies[packet] = new JsonObject { ["res"] = 1002 };
            }
        });
    }

    // The same with the shipped replies edited.
    internal static GameServer Serve(out int port, Action<JsonObject> edit)
    {
        // replies.json is found two directories above Application.dataPath.
        JsonObject replies = JsonNode.Parse(File.ReadAllText(Path.Combine(Application.dataPath, "..", "..", "stubs/GameServer/replies.json"))).AsObject();
        edit(replies);
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        File.WriteAllText(file, replies.ToJsonString());
        return Engine.StartServer(out port, file);
    }

    static bool Shown(string key)
    {
        // A message counts as shown only when the display's text equals the localized text
        // exactly.
        return CSMessageDisplay.s_instance.m_Message.text == Localization.Get(key);
    }
}
