using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FightTests
{
    // The hit event of a punch clip: effect, effect position, direction.
    const string Hit = "FX_Hit_01,1,1";
    // The offline world of network_info: the chapter's report is answered locally.
    const int OfflineWorld = 2;

    [Fact]
    public void PlayersJabLandsAndLowersTheOpponentsBlood()
    {
        StartRound();
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;
        CSRoleStateManager enemy = CSGameManager.s_instance.m_RoleEnemy;
        float blood = enemy.m_RoleData.Blood;
        float damage = (player.m_RoleData.m_ATK_Jab * 0.1f + 10f) * (1f - (enemy.m_RoleData.Defense_Jab - 100f) / 300f);

        CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
        Assert.Equal((int)ROLE_STATE.JAB, player.CurrentStateIndex);
        AnimationEvent(player, "OnHit", Hit);

        Assert.Equal(blood - damage, enemy.m_RoleData.Blood, 3);
        Assert.Equal((int)ROLE_STATE.HIT, enemy.CurrentStateIndex);
        Assert.Equal(1, player.m_RoleData.IndexAttackJabSuccess);
        AnimationEvent(player, "OnFinish", "");
        Assert.Equal((int)ROLE_STATE.IDLE, player.CurrentStateIndex);
    }

    // The opponent's jab against the player standing, blocking or dodging: full damage and a hit, a fifth, or nothing.
    [Theory]
    [InlineData(ROLE_STATE.IDLE, 1f, ROLE_STATE.HIT)]
    [InlineData(ROLE_STATE.BLOCK, 0.2f, ROLE_STATE.BLOCK)]
    [InlineData(ROLE_STATE.DODGE, 0f, ROLE_STATE.DODGE)]
    public void OpponentsJabAgainstThePlayersGuard(ROLE_STATE guard, float share, ROLE_STATE after)
    {
        StartRound();
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;
        CSRoleStateManager enemy = CSGameManager.s_instance.m_RoleEnemy;
        float blood = player.m_RoleData.Blood;
        float damage = (enemy.m_RoleData.m_ATK_Jab * 0.1f + 10f) * (1f - (player.m_RoleData.Defense_Jab - 100f) / 300f);
        if (guard == ROLE_STATE.BLOCK)
        {
            CSCommandManager.OnSendChangeState((int)ROLE_STATE.BLOCK, null);
        }
        else if (guard == ROLE_STATE.DODGE)
        {
            CSCommandManager.OnSendChangeState((int)ROLE_STATE.DODGE, CSGlobalScript.s_LeftDefaultParameter);
            AnimationEvent(player, "OnStart", null);
        }

        enemy.ChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_RightDefaultParameter);
        AnimationEvent(enemy, "OnHit", Hit);

        Assert.Equal(blood - damage * share, player.m_RoleData.Blood, 3);
        Assert.Equal((int)after, player.CurrentStateIndex);
    }

    // The hit that empties the blood knocks the opponent down and stops the round; the third knock-down ends the fight.
    [Theory]
    [InlineData(0, GAMESTATE.GAME_KO, ROLE_STATE.KOLOSE, ROLE_STATE.IDLE)]
    [InlineData(2, GAMESTATE.GAMEOVER, ROLE_STATE.LOSE, ROLE_STATE.WIN)]
    public void KnockOutEndsTheRound(int knockDowns, GAMESTATE game, ROLE_STATE loser, ROLE_STATE winner)
    {
        StartRound();
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;
        CSRoleStateManager enemy = CSGameManager.s_instance.m_RoleEnemy;
        // The rounds' earlier punches: the opponent is down to her last point of blood.
        enemy.m_RoleData.IndexTKO = knockDowns;
        enemy.m_RoleData.Blood = 1f;

        CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
        AnimationEvent(player, "OnHit", Hit);
        AnimationEvent(player, "OnFinish", "");

        Assert.Equal(0f, enemy.m_RoleData.Blood);
        Assert.Equal(game, CSGameManager.s_GameState);
        Assert.Equal(ROLE_TYPE.ENEMY, CSGameManager.s_instance.m_KOLoser);
        Assert.Equal((int)loser, enemy.CurrentStateIndex);
        Assert.Equal((int)winner, player.CurrentStateIndex);
        Assert.Equal(knockDowns + 1, enemy.m_RoleData.IndexTKO);
        CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
        Assert.Equal((int)winner, player.CurrentStateIndex);
    }

    // Punches fill the opponent's dizzy meter: at its limit she is stunned, with the stun buff on the HUD, until her dizzy time runs out.
    [Fact]
    public void PunchesStunTheOpponentUntilHerDizzyTimeRunsOut()
    {
        StartRound();
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;
        CSRoleStateManager enemy = CSGameManager.s_instance.m_RoleEnemy;
        enemy.m_RoleData.Dizzy = enemy.m_RoleData.m_DizzyLimit - 0.01f;

        CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
        AnimationEvent(player, "OnHit", Hit);
        AnimationEvent(player, "OnFinish", "");

        Assert.Equal((int)ROLE_STATE.DIZZY, enemy.CurrentStateIndex);
        CSUIBuff stun = CSInterfaceGame.s_Instance.m_Buff[(int)ROLE_TYPE.ENEMY].m_Items[0];
        Assert.True(stun.m_IsUse);
        Assert.Equal("icon_stun", stun.m_UseIcon);
        for (int i = 0; i < 300 && enemy.CurrentStateIndex == (int)ROLE_STATE.DIZZY; i++)
        {
            Engine.Frames(1);
        }
        Assert.NotEqual((int)ROLE_STATE.DIZZY, enemy.CurrentStateIndex);
        Assert.False(stun.m_IsUse);
    }

    // The third knock-down wins the fight (the mode's report answered offline), a time-out in the last round loses it;
    // the HUD opens the mode's game-over screen (its sound played), whose button leaves the fight for the screen the
    // fight was opened from.
    [Theory]
    [InlineData(true, 1001010, "InterfaceGameOver_WinNormal", "InterfaceLobby")]
    [InlineData(false, 1001010, "InterfaceGameOver_Lose", "InterfaceLobby")]
    [InlineData(true, 1901010, "InterfaceGameOver_WinPVP", "InterfacePVP")]
    [InlineData(true, 1801010, "InterfaceGameOver_WinNPC", "InterfaceLobby")]
    [InlineData(true, 3101001, "InterfaceGameOver_WinElite", "InterfaceElite")]
    [InlineData(true, 8001010, "InterfaceGameOver_WinAssassin", "InterfaceAssassin")]
    [InlineData(false, 8001010, "InterfaceGameOver_LoseAssassin", "InterfaceAssassin")]
    public void TheFightEndsOnItsGameOverScreenAndLeaves(bool knockOut, int chapter, string screen, string back)
    {
        StartRound();
        CSDatabase.instance.LoadNetworkInfoData();
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);
        // The mode's chapter and what its screen set before opening the fight from the lobby (InterfaceFighting keeps that screen):
        // the PvP opponent, the lobby's NPC, the elite opponent, the assassin event's chapter.
        CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoById(chapter);
        CSGameManager.s_PVP_Opponent = new CSPVP_PlayerData();
        CSDataCenter.s_instance.m_NpcData = new CSDataCenter.CSNpcData();
        CSGameManager.s_ChapterData.m_EliteNpcInfo = CSGameManager.s_FightingNpcInfo;
        CSDataCenter.s_instance.ClearAssassin();
        CSDataCenter.s_instance.m_NowAsnChapter = chapter;
        CSUIsManager.s_FrontList.Add("InterfaceLobby");
        if (back != "InterfaceLobby")
        {
            CSUIsManager.s_FrontList.Add(back);
        }
        CSGameManager game = CSGameManager.s_instance;
        if (knockOut)
        {
            game.m_RoleEnemy.m_RoleData.IndexTKO = 2;
            game.m_RoleEnemy.m_RoleData.Blood = 1f;
            CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
            AnimationEvent(game.m_RolePlayer, "OnHit", Hit);
        }
        else
        {
            game.m_RoundIndex = CSGameManager.s_ChapterData.m_RoundCount;
            game.m_RoundTime = 0.1f;
        }

        Engine.Frames(30);
        Assert.Equal(screen, CSUIsManager.s_MainPanel.name);
        Assert.Empty(Host.Exceptions);                          // the game-over sound looked up in the start's sound list
        Assert.Equal(knockOut, CSInterfaceGame.s_IsWin);
        Assert.Null(CSInterfaceGame.s_Instance);
        CSUIsManager.s_MainPanel.transform.Find("Box/BtnNext").gameObject.SendMessage("OnClick");
        Engine.Frames(30);
        Assert.Equal(back, CSUIsManager.s_MainPanel.name);
        Assert.Equal(GAMESTATE.GAMELEAVE, CSGameManager.s_GameState);
    }

    // The passive skill's buff (Fighting Spirit: full rage) is applied as the fight starts, which lets the HUD's first skill button
    // play the given skill (Rapid Jabs): it costs its rage and its hit takes the skill table's damage from the opponent.
    [Fact]
    public void PassiveFullRageLetsTheSkillButtonHitTheOpponent()
    {
        StartRound("0302003");
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;
        CSRoleStateManager enemy = CSGameManager.s_instance.m_RoleEnemy;
        Assert.Equal(100f, player.m_RoleData.Rage);
        Assert.Equal(0f, enemy.m_RoleData.Rage);
        // The opponent's (Rookie Kate's) jab guard is the standard 100: the skill's damage (divided by a hundredth of the guard) lands as the table has it.
        float blood = enemy.m_RoleData.Blood;
        CSDatabase.SkillInfo skill = CSDatabase.instance.GetSkillInfoById("0301001");
        float damage = skill.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Damage).m_value;

        CSInterfaceGame.s_Instance.transform.Find("GameSkill/Skill1/Button").gameObject.SendMessage("OnClick");
        Assert.Equal((int)ROLE_STATE.SKILL, player.CurrentStateIndex);
        Assert.Equal(100f - skill.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Cost).m_value, player.m_RoleData.Rage);
        AnimationEvent(player, "OnHit", Hit);

        Assert.Equal(blood - damage, enemy.m_RoleData.Blood, 3);
        AnimationEvent(player, "OnFinish", "");
        Assert.Equal((int)ROLE_STATE.IDLE, player.CurrentStateIndex);
    }

    // The assassin boss beaten: the report goes to the server with the win, and its reply moves the event on to the next
    // boss chapter, counts the progress and pays the rewards and gold before the event's win screen opens.
    [Fact]
    public void AssassinWinIsReportedAndTheReplyAdvancesTheEventAndPays()
    {
        StartRound();
        CSDatabase.instance.LoadNetworkInfoData();
        Loopback server = OfflineGame.GoOnline();
        CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoById(8001010);
        CSDataCenter.s_instance.ClearAssassin();
        CSDataCenter.s_instance.m_NowAsnChapter = 8001010;
        CSUIsManager.s_FrontList.Add("InterfaceLobby");
        CSUIsManager.s_FrontList.Add("InterfaceAssassin");
        PacketHallRoad player = CSDataCenter.m_PKHallRoad;
        int diamonds = player.Coin_Virtual;
        int gold = player.Coin_General;
        int items = OfflineGame.Owned("0201001");
        CSRoleStateManager enemy = CSGameManager.s_instance.m_RoleEnemy;
        enemy.m_RoleData.IndexTKO = 2;
        enemy.m_RoleData.Blood = 1f;
        CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
        AnimationEvent(CSGameManager.s_instance.m_RolePlayer, "OnHit", Hit);
        Engine.Frames(30);

        Assert.Equal(true, server.Sent("reportAssassinChapterC2S")["isWin"]);
        server.Reply("reportAssassinChapterS2C", OfflineGame.Json("{ \"res\": 0, \"rs\": 0, \"progress\": \"8001011\", " +
            "\"reward\": [ { \"0201001\": 1 }, { \"vcoin\": 5 } ], \"gold\": [ 500, 700 ], \"player_lv\": 2, \"player_exp\": 10, " +
            "\"role_lv\": 1, \"role_exp\": 0, \"ap\": 20, \"ap_time\": 0 }"));
        Engine.Frames(30);

        Assert.Equal(8001011, CSDataCenter.s_instance.m_NowAsnChapter);
        Assert.Equal(1, CSDataCenter.s_instance.m_NowAsnProgress);
        Assert.Equal(diamonds + 5, player.Coin_Virtual);
        Assert.Equal(gold + 1200, player.Coin_General);
        Assert.Equal(items + 1, OfflineGame.Owned("0201001"));
        Assert.Equal(2, player.LV);
        Assert.Equal("InterfaceGameOver_WinAssassin", CSUIsManager.s_MainPanel.name);
    }

    // The opponent's AI (its AIBehavior row: a choice every 0.5 s of idle) punches, blocks and dodges on its own; the player's waits for input.
    [Fact]
    public void OpponentsAIIssuesCommandsOverFrames()
    {
        StartRound();
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;
        CSRoleStateManager enemy = CSGameManager.s_instance.m_RoleEnemy;
        Engine.Frames(10);
        Assert.Equal((int)ROLE_STATE.IDLE, enemy.CurrentStateIndex);

        int commands = 0;
        int last = enemy.CurrentStateIndex;
        for (int i = 0; i < 300; i++)
        {
            Engine.Frames(1);
            int state = enemy.CurrentStateIndex;
            if (state != last && state != (int)ROLE_STATE.IDLE)
            {
                commands++;
            }
            // The punch and dodge clips end.
            if (state != (int)ROLE_STATE.IDLE && state != (int)ROLE_STATE.BLOCK)
            {
                AnimationEvent(enemy, "OnFinish", "");
            }
            last = enemy.CurrentStateIndex;
        }

        Assert.True(commands >= 5, "commands: " + commands);
        Assert.Equal((int)ROLE_STATE.IDLE, player.CurrentStateIndex);
    }

    // A fighter down for ten seconds is counted out and the other wins: an opponent counted out ends on the win screen with
    // the chapter's gold, the player counted out (no taps to get up) on the lose screen, paid nothing.
    [Theory]
    [InlineData(ROLE_TYPE.ENEMY, "InterfaceGameOver_WinNormal")]
    [InlineData(ROLE_TYPE.PLAYER, "InterfaceGameOver_Lose")]
    public void CountOutEndsTheFightForTheOtherFighter(ROLE_TYPE down, string screen)
    {
        StartRound();
        CSDatabase.instance.LoadNetworkInfoData();
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);
        CSUIsManager.s_FrontList.Add("InterfaceLobby");
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        KnockDown(down);
        Engine.Frames(30 * 12);

        Assert.Equal(screen, CSUIsManager.s_MainPanel.name);
        Assert.Equal(down == ROLE_TYPE.ENEMY, CSInterfaceGame.s_IsWin);
        Assert.Equal(down == ROLE_TYPE.ENEMY, CSDataCenter.m_PKHallRoad.Coin_General > gold);
    }

    // The win screen grades the fight: a star for each S or A grade, and a grade pressed explains itself until its note is closed.
    [Fact]
    public void WinScreenStarsTheGoodGradesAndExplainsAGrade()
    {
        StartRound();
        CSDatabase.instance.LoadNetworkInfoData();
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);
        CSUIsManager.s_FrontList.Add("InterfaceLobby");
        CSGameManager.s_instance.m_RoleEnemy.m_RoleData.IndexTKO = 2;
        KnockDown(ROLE_TYPE.ENEMY);
        Engine.Frames(30);

        Transform screen = CSUIsManager.s_MainPanel.transform;
        Assert.Equal("InterfaceGameOver_WinNormal", screen.name);
        for (int i = 0; i < 3; i++)
        {
            int grade = CSGameManager.s_instance.m_GameEvaluate[i];
            Assert.Equal("UI_Rank" + CSInterfaceGameOver_Base.s_EvaluateScore[grade], screen.Find("Rank/Word" + (i + 1)).GetComponent<UISprite>().spriteName);
            Assert.Equal(grade == 1 || grade == 2, screen.Find("Rank/Star" + (i + 1)).gameObject.activeSelf);
        }
        Engine.Click(screen, "Rank/Word2");
        Assert.True(screen.Find("Evaluate").gameObject.activeSelf);
        Assert.Contains(Localization.Get("Evaluate2D"), screen.Find("Evaluate/Text").GetComponent<UILabel>().text);
        Engine.Click(screen, "Evaluate");
        Assert.False(screen.Find("Evaluate").gameObject.activeSelf);
    }

    // The HUD's pause stops the fight's clock; its Continue goes on with the round, its Leave reports the fight as left and goes back to the lobby.
    [Fact]
    public void FightIsPausedContinuedAndLeftByTheHUDsButtons()
    {
        StartRound();
        CSDatabase.instance.LoadNetworkInfoData();
        Loopback server = OfflineGame.GoOnline();
        CSUIsManager.s_FrontList.Add("InterfaceLobby");
        CSGameManager game = CSGameManager.s_instance;
        CSInterfaceGame hud = CSInterfaceGame.s_Instance;

        Engine.Click(hud, "Main/Anchor_TopRight/Btn_Pause");
        float roundTime = game.m_RoundTime;
        Engine.Frames(30);
        Assert.Equal(GAMESTATE.GAMEPAUSE, CSGameManager.s_GameState);
        Assert.Equal(roundTime, game.m_RoundTime);
        Engine.Click(hud, "GamePause/BtnContinue");
        Engine.Frames(30);
        Assert.Equal(GAMESTATE.GAMEING, CSGameManager.s_GameState);
        Assert.True(game.m_RoundTime < roundTime);
        Assert.False(hud.transform.Find("GamePause").gameObject.activeSelf);

        Engine.Click(hud, "Main/Anchor_TopRight/Btn_Pause");
        Engine.Click(hud, "GamePause/BtnLeave");
        Engine.Frames(30);
        Assert.Equal(GAMESTATE.GAMELEAVE, CSGameManager.s_GameState);
        Assert.Equal((int)PV_TYPE.LEAVE, Convert.ToInt32(server.Sent("ReportPvEResultC2S")["result"]));
        Assert.Equal("InterfaceLobby", CSUIsManager.s_MainPanel.name);
    }

    // The pause's command settings put the HUD's button pads in place of the gestures: a tap no longer punches, a press on a pad does.
    [Fact]
    public void PauseSwitchesTheControlsToTheButtonPads()
    {
        StartRound();
        CSInterfaceGame hud = CSInterfaceGame.s_Instance;

        Engine.Click(hud, "Main/Anchor_TopRight/Btn_Pause");
        Engine.Click(hud, "GamePause/BtnChangeCommand");
        Engine.Click(hud, "GamePause/ChangeCommand/BgUseButton");
        Engine.Click(hud, "GamePause/BtnContinue");
        Engine.Frames(1);

        Assert.Equal(COMMAND_STATE.Button, CSCommandManager.s_CommandState);
        Assert.True(hud.transform.Find("ModeCommand/Button").gameObject.activeSelf);
        Assert.False(hud.transform.Find("ModeCommand/Gesture").gameObject.activeSelf);
        Swipe(new Vector2(400, 360), new Vector2(400, 360));
        Assert.Equal((int)ROLE_STATE.IDLE, CSGameManager.s_instance.m_RolePlayer.CurrentStateIndex);

        // A press on the centre of the left pad (NGUI's press message to the pad under the finger) is a left jab.
        GameObject pad = hud.transform.Find("ModeCommand/Button/Left").gameObject;
        pad.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        pad.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
        Assert.Equal((int)ROLE_STATE.JAB, CSGameManager.s_instance.m_RolePlayer.CurrentStateIndex);

        // The cat paws instead, both pressed together by two fingers on them while the jab still runs: the double block
        // they ask for is not taken in a punch, and when the jab ends the player stands.
        Engine.Click(hud, "Main/Anchor_TopRight/Btn_Pause");
        Engine.Click(hud, "GamePause/BtnChangeCommand");
        Engine.Click(hud, "GamePause/ChangeCommand/BgUseCatPaw");
        Engine.Click(hud, "GamePause/BtnContinue");
        Host.Touch(new Vector2(200, 150), new Vector2(1080, 150));
        Engine.Frames(1);
        hud.transform.Find("ModeCommand/CatPaw/Left").gameObject.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        hud.transform.Find("ModeCommand/CatPaw/Right").gameObject.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        Engine.Frames(3);
        Assert.Equal((int)ROLE_STATE.JAB, CSGameManager.s_instance.m_RolePlayer.CurrentStateIndex);
        AnimationEvent(CSGameManager.s_instance.m_RolePlayer, "OnFinish", "");
        Engine.Frames(1);
        Assert.Equal((int)ROLE_STATE.IDLE, CSGameManager.s_instance.m_RolePlayer.CurrentStateIndex);
    }

    // Between rounds a worn-down player buys back blood with diamonds (Spend, confirmed) and ends the intermission: the next round starts.
    [Fact]
    public void IntermissionBuysBloodAndEndsByTheHUDsButtons()
    {
        StartRound();
        CSDatabase.instance.LoadNetworkInfoData();
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);
        CSGameManager game = CSGameManager.s_instance;
        CSInterfaceGame hud = CSInterfaceGame.s_Instance;
        CSRoleFightInfo player = game.m_RoleFightInfo[ROLE_TYPE.PLAYER];
        CSDataCenter.m_PKHallRoad.Coin_Virtual = 100;
        player.Durable = player.m_DurableLimit * 0.5f;
        game.m_RoundTime = 0.1f;
        // The round's end, and the intermission's curtain closing and opening.
        Engine.Frames(60);
        Assert.True(hud.transform.Find("GameInterMission/Other").gameObject.activeSelf);
        int price = int.Parse(hud.transform.Find("GameInterMission/Other/Spend/Price").GetComponent<UILabel>().text);

        // Online, a purchase the server refuses takes nothing and lets the round timer run again.
        Loopback server = OfflineGame.GoOnline();
        Engine.Click(hud, "GameInterMission/Other/Spend");
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");
        Assert.NotNull(server.Sent("BuyBloodC2S"));
        server.Reply("BuyBloodS2C", OfflineGame.Error(1002));
        Assert.Equal(100, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.True(CSInterfaceGameRoundTime.s_Update);
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);

        Engine.Click(hud, "GameInterMission/Other/Spend");
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");
        Assert.Equal(100 - price, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.Equal(player.m_DurableLimit * 0.8f, player.Durable, 3);
        Assert.Equal(1, CSDatabase.instance.GetCost(CSDatabase.CostType.BuyBlood).m_Times);

        Engine.Click(hud, "GameInterMission/Other/BtnLeave");
        Engine.Until(() => CSGameManager.s_GameState == GAMESTATE.GAMEING, 300);
        Assert.Equal(2, game.m_RoundIndex);
        Assert.Equal(player.Durable, player.Blood);
    }

    // Knocked down, the player gets up by tapping the screen before the count of ten (the climbing clip then ends): the round goes on.
    // Each tap puts the gesture manager's effect on her stomach.
    [Fact]
    public void PlayerGetsUpFromAKnockDownByTapping()
    {
        StartRound();
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;
        KnockDown(ROLE_TYPE.PLAYER);

        for (int i = 0; i < 150 && CSGameManager.s_GameState == GAMESTATE.GAME_KO; i++)
        {
            Swipe(new Vector2(640, 360), new Vector2(640, 360));
        }
        Assert.Equal(GAMESTATE.GAME_KOCLIMB, CSGameManager.s_GameState);
        Assert.Equal(player.m_FlagStomachF.position, GameObject.Find("GestureReHp(Clone)").transform.position);
        Assert.True(CSGameManager.s_instance.m_KOTimer < 10f);
        AnimationEvent(player, "OnFinish", "");
        Engine.Until(() => CSGameManager.s_GameState == GAMESTATE.GAMEING, 300);

        Assert.Equal((int)ROLE_STATE.IDLE, player.CurrentStateIndex);
        Assert.Equal(player.m_RoleData.Durable, player.m_RoleData.Blood);
    }

    // Holding the block key keeps the player's guard up; letting go of it drops the guard.
    [Fact]
    public void PlayerBlocksWhileTheKeyIsHeld()
    {
        StartRound();
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;

        Host.Press(KeyCode.X);
        Engine.Frames(10);
        Assert.Equal((int)ROLE_STATE.BLOCK, player.CurrentStateIndex);
        Assert.True(player.m_IsInBlock);
        Host.Release(KeyCode.X);
        Engine.Frames(10);

        Assert.False(player.m_IsInBlock);
        Assert.Equal((int)ROLE_STATE.IDLE, player.CurrentStateIndex);
    }

    // The gestures: a tap on the left of the screen is a left jab, a swipe sideways a dodge, a swipe up an uppercut.
    [Theory]
    [InlineData(400, 360, 400, 360, ROLE_STATE.JAB)]
    [InlineData(400, 360, 800, 380, ROLE_STATE.DODGE)]
    [InlineData(640, 200, 700, 600, ROLE_STATE.UPPER)]
    public void GesturesPunchAndDodge(float fromX, float fromY, float toX, float toY, ROLE_STATE state)
    {
        StartRound();

        Swipe(new Vector2(fromX, fromY), new Vector2(toX, toY));

        Assert.Equal((int)state, CSGameManager.s_instance.m_RolePlayer.CurrentStateIndex);
    }

    // A finger put on the screen, moved to another point (or not: a tap) and lifted, a frame each, as the device reports it.
    static void Swipe(Vector2 from, Vector2 to)
    {
        Host.Touch(from);
        Engine.Frames(1);
        Host.Touch(to);
        Engine.Frames(1);
        Host.Touch();
        Engine.Frames(1);
    }

    // The fighter's last point of blood taken by the other's jab: down for the count.
    static void KnockDown(ROLE_TYPE side)
    {
        CSRoleStateManager player = CSGameManager.s_instance.m_RolePlayer;
        CSRoleStateManager enemy = CSGameManager.s_instance.m_RoleEnemy;
        if (side == ROLE_TYPE.ENEMY)
        {
            enemy.m_RoleData.Blood = 1f;
            CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
            AnimationEvent(player, "OnHit", Hit);
        }
        else
        {
            player.m_RoleData.Blood = 1f;
            enemy.ChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_RightDefaultParameter);
            AnimationEvent(enemy, "OnHit", Hit);
        }
    }

    // An event of the fighter's animation clip, sent to the fighter's scripts as Unity sends it.
    static void AnimationEvent(CSRoleStateManager role, string name, string parameter)
    {
        role.gameObject.SendMessage(name, parameter, SendMessageOptions.DontRequireReceiver);
    }

    // The fight scene as the game reaches it: the first scene, the tables and the player's role, the fighters' rig,
    // the chapter and its NPC (CSInterfaceMapInfo.LoadBody), then the "Game" scene loaded and its CSGameManager; the round starts when both fighters stand ready.
    internal static void StartRound(string passive = "0302001")
    {
        Engine.Reset();
        Application.dataPath = AssetsFolder();
        Program.CreateFirstScene();
        // The fight is reached from the lobby: the logo's start (download, login) is left out.
        GameObject.Find("Logo").SetActive(false);
        CSGameManager.s_ResetData();
        Engine.Frames(1);
        // The message popups, as the download screen loads them before the login.
        CSMessage.s_instance.InitOtherPanel();
        // The screens before the fight have read the string table (LoadData reloads it).
        CSLocalization.Get("Fight");
        CSDatabase.instance.LoadData();

        // The login's reply: the player and the role Lily with her given skills.
        CSRespondData.LoginResult login = new CSRespondData.LoginResult();
        login.player = new CSRespondData.Player();
        login.player.lv = 1;
        login.player.coin.AddRange(new int[] { 0, 0, 0, 0 });
        login.role = new CSRespondData.Role();
        login.role.rid = "1100001";
        login.role.lv = 1;
        login.role.skill = new string[] { "0301001", "0301002" };
        login.role.passiveSkill = passive;
        CSDataCenter.s_instance.SetDataWithLoginResult(login);
        CSUIsManager.s_Load_BasicInfo();

        // As CSLoadingPlayer after the login: the fighters' rig under the root, and the player's logistics.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("CharManager", "Prefab", true, null, CSSceneManager.s_instance.gameObject);
        CSCharManager.instance.SetLogistics_Player();
        Engine.Frames(1);

        CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoById(1001010);
        CSGameManager.s_FightingNpcInfo = CSDatabase.instance.GetNpcInfoById(CSGameManager.s_ChapterData.m_NPCID);
        Engine.Frames(1);

        // The fight button's scene load (CSInterfaceFighting.BeginGameScene), then the scene's objects.
        CSUIsManager.s_LoadScene("Game");
        Engine.Until(() => CSUIsManager.s_CurrentScene == "Game");
        GameScene();

        // The start opens the HUD (InterfaceGame); both fighters walk in from the entrances and the HUD's round animation starts the round.
        for (int i = 0; i < 90 && CSGameManager.s_GameState != GAMESTATE.GAMEING; i++)
        {
            Engine.Frames(1);
        }
        Assert.Equal(GAMESTATE.GAMEING, CSGameManager.s_GameState);
        UnityEngine.Random.InitState(7);
    }

    // The "Game" scene's objects (scenes are not written): its CSGameManager with the entrances, lights and props, the
    // break-model cameras and the KO blur camera; the manager starts on the chapter and opponent the screens have set.
    internal static CSGameManager GameScene()
    {
        GameObject scene = new GameObject("GameManager");
        scene.SetActive(false);
        CSGameManager game = scene.AddComponent<CSGameManager>();
        game.m_Light_Char = Child(scene, "LightChar").AddComponent<Light>();
        game.m_Light_Scene = Child(scene, "LightScene").AddComponent<Light>();
        game.m_EnterToScene_Enemy = Child(scene, "EnterEnemy").transform;
        game.m_EnterToScene_Enemy.position = new Vector3(0, 0, 3);
        game.m_EnterToScene_Player = Child(scene, "EnterPlayer").transform;
        game.m_EnterToScene_Player.position = new Vector3(0, 0, -3);
        game.m_InterMission_Player = Child(scene, "InterMissionPlayer").transform;
        game.m_Logistics_ChairPos = Child(scene, "ChairPos").transform;
        game.m_Logistics_Chair = Child(scene, "Chair");
        game.m_AD = Child(scene, "AD");
        game.m_FX_FlashManagement = new CS_FX_FlashManagement[0];
        CSExploderCamera exploder = Child(scene, "ExploderCamera").AddComponent<CSExploderCamera>();
        typeof(CSExploderCamera).GetField("m_Camera", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(exploder, new[] { Child(scene, "CameraEnemy"), Child(scene, "CameraPlayer") });
        Child(scene, "BreastWave").AddComponent<CSCameraBreastWave>().m_Camera = Child(scene, "BlurCamera").AddComponent<Camera>();
        scene.SetActive(true);
        return game;
    }

    // The repo's src/Assets (the build may sit outside the repo).
    static string AssetsFolder([CallerFilePath] string source = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "src", "Assets"));
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
