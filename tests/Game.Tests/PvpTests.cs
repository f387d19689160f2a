using UnityEngine;
using Xunit;

// The arena from the lobby's PvP button (locked below level 8), by its own buttons and those of its team, tactics,
// ranking and log screens.
[Collection("Engine")]
public class PvpTests
{
    // The team screen lists the player's boxers; picking one registers her with the server, which answers her rank; her
    // portrait held shows her values, clicked opens the tactics screen, whose mode and punch go to the server when it closes.
    [Fact]
    public void TeamScreenRegistersThePickedBoxerAndHerTactics()
    {
        CSInterfacePVP arena = OpenArena();
        Loopback server = OfflineGame.GoOnline();
        PacketRoleInfo boxer = CSDataCenter.m_PKRoleInfo;

        Engine.Click(arena, "ChangeRoleButton");
        Engine.Frames(30);
        CSInterfacePVP_SettingRole team = Object.FindObjectOfType<CSInterfacePVP_SettingRole>();
        GameObject item = team.transform.Find("List").GetChild(0).gameObject;
        Engine.Click(item, "Select");
        Assert.Equal(boxer.RoleID, server.Sent("RegisterPvPContestantC2S")["rid"]);
        server.Reply("RegisterPvPContestantS2C", OfflineGame.Json("{ \"res\": 0, \"rank\": 10 }"));

        Assert.Equal(boxer.RoleID, CSDataCenter.s_instance.m_PVP_Role);
        Assert.Equal(10, CSDataCenter.s_instance.m_PVP_Rank);
        Assert.True(item.transform.Find("Select/Icon").gameObject.activeSelf);
        Assert.Equal(Localization.Get("LvText") + boxer.LV, arena.transform.Find("Role/Lv").GetComponent<UILabel>().text);

        // Held, her portrait shows her values by the pointer.
        Press(item, "Role", true);
        Assert.Equal(CSDatabase.instance.GetRoleInfoById(boxer.RoleID).m_name, CSMessageRolePVP.s_instance.m_PlayerName.text);
        Press(item, "Role", false);
        Assert.False(CSMessageRolePVP.s_instance.m_Panel.gameObject.activeSelf);
        Engine.Click(item, "Role");
        Engine.Frames(30);
        CSInterfacePVP_RoleAI tactics = Object.FindObjectOfType<CSInterfacePVP_RoleAI>();
        Engine.Click(tactics, "Mode/Defense");
        Engine.Click(tactics, "Fist/Hook");
        Engine.Click(tactics, "BtnClose");
        string type = CSGlobalScript.s_FightAIType(CSDatabase.FIGHTMODE.DEFENSE, CSDatabase.FISTTYPE.HOOK, CSDatabase.AIBehaviorMode.Real).ToString();
        Assert.Equal(boxer.RoleID, server.Sent("SetPvPRoleAITypeC2S")["rid"]);
        Assert.Equal(type, server.Sent("SetPvPRoleAITypeC2S")["pvp_ai_type"]);
        server.Reply("SetPvPRoleAITypeS2C", OfflineGame.Json("{ \"res\": 0 }"));
        Engine.Frames(30);

        Assert.Equal(type, boxer.PVP_AIType);
        Assert.Null(Object.FindObjectOfType<CSInterfacePVP_RoleAI>());
        Engine.Click(team, "BtnClose");
        Engine.Frames(30);
        Assert.Null(Object.FindObjectOfType<CSInterfacePVP_SettingRole>());
    }

    // The ranking shows the server's leaderboard in order, the log the server's fights newest first with the rank won or lost,
    // and reading it clears the new-fight note.
    [Fact]
    public void RankingAndLogShowTheServersLists()
    {
        CSInterfacePVP arena = OpenArena();
        Loopback server = OfflineGame.GoOnline();
        CSDataCenter.s_instance.m_PvpLogChange = true;

        Engine.Click(arena, "RankButton");
        Engine.Frames(30);
        CSInterfacePVP_Rank ranking = Object.FindObjectOfType<CSInterfacePVP_Rank>();
        Assert.Equal("1", server.Sent("GetPvPLeaderboardC2S")["start"].ToString());
        server.Reply("GetPvPLeaderboardS2C", OfflineGame.Json("{ \"res\": 0, \"list\": [ { \"auid\": \"11\", \"name\": \"Believe\", \"rid\": \"1100002\", \"lv\": 30 }, "
            + "{ \"auid\": \"12\", \"name\": \"Kate\", \"rid\": \"1100003\", \"lv\": 20 } ] }"));
        Assert.Equal(new[] { "Believe", "Kate" }, Names(ranking.transform.Find("List")));
        Assert.True(ranking.transform.Find("NotJoin").gameObject.activeSelf);
        Engine.Click(ranking, "BtnClose");
        Engine.Frames(30);
        Assert.Null(Object.FindObjectOfType<CSInterfacePVP_Rank>());

        Engine.Click(arena, "LogButton");
        Engine.Frames(30);
        CSInterfacePVP_Log log = Object.FindObjectOfType<CSInterfacePVP_Log>();
        Assert.NotNull(server.Sent("GetPvPBattleRecordC2S"));
        server.Reply("GetPvPBattleRecordS2C", OfflineGame.Json("{ \"res\": 0, \"list\": [ "
            + "{ \"ctime\": 1735689600000, \"opponent_auid\": \"11\", \"opponent_name\": \"Believe\", \"opponent_rid\": \"1100002\", \"opponent_lv\": 30, \"variation\": 20 }, "
            + "{ \"ctime\": 1735776000000, \"opponent_auid\": \"12\", \"opponent_name\": \"Kate\", \"opponent_rid\": \"1100003\", \"opponent_lv\": 20, \"variation\": -5 } ] }"));

        Transform list = log.transform.Find("List");
        Assert.Equal(new[] { "Kate", "Believe" }, Names(list));
        Assert.Equal("5", list.GetChild(0).Find("Lose/Value").GetComponent<UILabel>().text);
        Assert.Equal("20", list.GetChild(1).Find("Win/Value").GetComponent<UILabel>().text);
        Assert.False(log.transform.Find("NoLog").gameObject.activeSelf);
        Assert.False(arena.transform.Find("LogNote").gameObject.activeSelf);
        Assert.False(CSDataCenter.s_instance.m_PvpLogChange);
        Engine.Click(log, "BtnClose");
        Engine.Frames(30);
        Assert.Null(Object.FindObjectOfType<CSInterfacePVP_Log>());
    }

    // With no fights left the arena offers to buy one, then to end the cool-down, each for the diamonds its price table asks
    // once the choice is confirmed; its top bar's return leaves for the lobby.
    [Fact]
    public void ArenaButtonsBuyAFightAndEndTheCoolDown()
    {
        CSInterfacePVP arena = OpenArena(() => CSDataCenter.s_instance.m_PVP_Times = 0);
        PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
        int diamonds = gym.Coin_Virtual;
        int fight = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_Times, true).m_Cost;
        int coolDown = CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_CD, true).m_Cost;
        Assert.False(arena.transform.Find("Times/ResetCD").gameObject.activeSelf);

        Engine.Click(arena, "Times/BuyTimes/Button");
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");
        Assert.Equal(1, CSDataCenter.s_instance.m_PVP_Times);
        Assert.Equal(diamonds - fight, gym.Coin_Virtual);
        Assert.Equal("1/" + CSDataCenter.s_PVP_TimesMax, arena.transform.Find("Times/ResetCD/Times").GetComponent<UILabel>().text);

        Engine.Click(arena, "Times/ResetCD/Button");
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");
        Assert.Equal(diamonds - fight - coolDown, gym.Coin_Virtual);
        Assert.Equal(1, CSDatabase.instance.GetCost(CSDatabase.CostType.PVP_CD).m_Times);
        Assert.Equal(CSDatabase.instance.GetCostData(CSDatabase.CostType.PVP_CD, true).m_Cost.ToString(),
            arena.transform.Find("Times/ResetCD/Cost").GetComponent<UILabel>().text);

        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/Return");
        Engine.Until(() => CSInterfaceLobby.s_instance != null);
        Assert.Null(CSInterfacePVP.s_instance);
    }

    // The arena screen opened by the lobby's button, the player at its unlock level (8); state is what the server's login gave
    // the player for the arena.
    internal static CSInterfacePVP OpenArena(System.Action state = null)
    {
        OfflineGame.Login();
        CSDataCenter.m_PKHallRoad.LV = 8;
        if (state != null)
        {
            state();
        }
        Engine.Click(CSInterfaceLobby.s_instance, "PVP/Button");
        Engine.Until(() => CSInterfacePVP.s_instance != null);
        Engine.Frames(30);
        return CSInterfacePVP.s_instance;
    }

    // A press on the control at the path, or its release, as the input sends it.
    internal static void Press(GameObject screen, string path, bool pressed)
    {
        GameObject control = screen.transform.Find(path).gameObject;
        Assert.True(control.activeInHierarchy, "no " + path + " shown");
        control.SendMessage("OnPress", pressed, SendMessageOptions.RequireReceiver);
    }

    static string[] Names(Transform list)
    {
        string[] names = new string[list.childCount];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = list.GetChild(i).Find("RoleName").GetComponent<UILabel>().text;
        }
        return names;
    }
}
