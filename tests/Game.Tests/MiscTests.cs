/*
 * Drives the missions screen, the elite screen and the new player's nickname panel after an
 * offline login or at the login screen. Mission data is given to the client by calling
 * CSCommunication's private receive method through reflection, with Hashtables built by Reply and
 * Mission, so no server is needed. Rows reads the missions list from top to bottom so the
 * assertions can compare list contents.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// This class is in the Engine collection so it runs one test at a time with the other tests that
/// share the engine's static singletons.
/// </summary>
[Collection("Engine")]
public class MiscTests
{
    /// <summary>
    /// This is the world id that the nickname test passes to SetNetwork.
    /// </summary>
    const int OfflineWorld = 2;

    [Fact]
    public void MissionsScreenListsTheMissionsOfTheReplyAndCollectsAFinishedOne()
    {
        OfflineGame.Login();
        // 1001 is finished and 1002 is in progress; the reply is delivered before the screen is
        // opened so the screen lists these missions.
        ArrayList list = new ArrayList { Mission("1001", CSDatabase.MissionState.Finish, 1), Mission("1002", CSDatabase.MissionState.Doing, 1) };
        Receive("GetMissionS2C", Reply("list", list));

        Engine.Click(CSInterfaceLobby.s_instance, "ACTIVITY_CENTER/Button");
        Engine.Frames(30);
        Transform screen = CSInterfaceMission.s_instance.transform;
        // 1002 waits until 1001, its previous mission, is collected.
        Assert.Equal(new[] { "First Victory" }, Rows(screen, "Name"));
        Assert.Equal(new[] { "1/1" }, Rows(screen, "Progress"));

        // The finished mission is the only row, so its collect button is at child 0.
        screen.Find("List").GetChild(0).Find("BtnGet").gameObject.SendMessage("OnClick");
        Engine.Frames(30);
        Assert.Contains("First Victory", screen.Find("Message/Title").GetComponent<UILabel>().text);
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;
        screen.Find("Message/BtnOK").gameObject.SendMessage("OnClick");
        Engine.Frames(30);

        Assert.Equal(CSDatabase.MissionState.GetFinish, CSDatabase.instance.GetMissionInfoById("1001").m_State);
        // The gold is read only after the reward message has appeared, so the 500 is counted from
        // the OK click alone.
        Assert.Equal(gold + 500, CSDataCenter.m_PKHallRoad.Coin_General);         // mission_info's reward
        Assert.False(screen.Find("Message").gameObject.activeSelf);
        Assert.Equal(new[] { "Gym Builder" }, Rows(screen, "Name"));
        Assert.Equal(new[] { "1/3" }, Rows(screen, "Progress"));
    }

    [Fact]
    public void EliteScreenAsksItsRivalAndStartsTheFight()
    {
        OfflineGame.Login();
        CSDatabase.ChapterInfo first = CSDatabase.instance.GetFirstEliteBattleChapterData();
        // Setting the progress to the first elite id plus the number of elite chapters places it
        // past the last stage.
        CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle = first.m_ID + CSDatabase.instance.GetChapterData(CSDatabase.CSChapterType.EliteBattle).Count;
        Engine.Click(CSInterfaceLobby.s_instance, "ELITE/Button");  // every stage won: Battle starts no fight
        Engine.Frames(30);
        Engine.Click(CSUIsManager.s_MainPanel, "BtnBattle");
        Engine.Frames(30);
        Assert.Equal("InterfaceElite", CSUIsManager.s_MainPanel.name);
        Engine.Click(CSUIsManager.s_MainPanel, "BtnClose");
        Engine.Until(() => CSInterfaceLobby.s_instance != null);
        // Resetting the progress to 0 makes the first elite chapter the current rival.
        CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle = 0;
        Engine.Click(CSInterfaceLobby.s_instance, "ELITE/Button");
        Engine.Frames(30);
        Transform screen = CSUIsManager.s_MainPanel.transform;

        Assert.NotNull(first.m_ElitePlayerInfo);
        Assert.Equal(first.m_ElitePlayerInfo.m_RoleName, screen.Find("RivalName").GetComponent<UILabel>().text);
        Assert.Contains(CSDatabase.instance.GetRoleTable().Values, role => role.m_name == first.m_ElitePlayerInfo.m_RoleName);

        screen.Find("BtnBattle").gameObject.SendMessage("OnClick");
        Engine.Frames(30);
        // Assert.Same checks that the fight was handed the chapter object itself and its NPC, not
        // copies.
        Assert.Same(first, CSGameManager.s_ChapterData);
        Assert.Same(first.m_EliteNpcInfo, CSGameManager.s_FightingNpcInfo);
        Assert.Equal(first.m_ElitePlayerInfo.m_RoleName, CSGameManager.s_FightingNpcInfo.m_name);
        // the fight's preparation screen shows the HP and rage the player carries from elite fight to elite fight
        Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceFighting");
        Transform carried = CSUIsManager.s_MainPanel.transform.Find("AbilityPlayer");
        Assert.True(carried.gameObject.activeSelf);
        Assert.Equal(CSDataCenter.m_PKRoleInfo.EliteHP + "%", carried.Find("HP").GetComponent<UILabel>().text);
    }

    [Fact]
    public void NicknamePanelStripsBannedWordsAndRefusesABannedName()
    {
        Engine.Reset();
        OfflineGame.ToLoginScreen();
        CSNetworkManager.s_instance.SetNetwork(OfflineWorld);
        Engine.Click(CSInterfaceLogin.s_instance, "BtnLogin");
        Engine.Click(CSInterfaceLogin.s_instance, "LoginPanel/First/BtnFastLogin");
        Transform panel = CSInterfaceLogin.s_instance.transform.Find("NickNamePanel");
        Engine.Until(() => panel.gameObject.activeInHierarchy);
        Engine.Frames(1);
        CSLoginNickname nickname = panel.GetComponent<CSLoginNickname>();
        UIInput input = panel.Find("InputNickname").GetComponent<UIInput>();
        // The panel opens with a name already filled in, so an empty value would mean it failed to
        // set one.
        Assert.NotEqual("", input.value);

        // Typed: the banned word ("gm", shipped filter table) is taken out and the warning shown.
        input.value = "gmLucky";
        Engine.Frames(1);
        Assert.Equal("Lucky", input.value);
        Assert.True(nickname.NickNameSMS.activeSelf);

        // Sent as it is: refused, no player is created.
        CSInterfaceLogin.s_PlayerName = null;
        input.value = "admin";
        Engine.Click(panel, "BtnOK");
        Assert.Equal(Localization.Get("Error_FilterPlayerName2"), CSMessageDisplay.s_instance.m_Message.text);
        Assert.Null(CSInterfaceLogin.s_PlayerName);
    }

    // A server reply arriving through CSCommunication's receive path.
    static void Receive(string packet, Hashtable reply)
    {
        // The private OnSocketReceiveData is called directly with the packet name and its data; if
        // it is renamed, GetMethod returns null and this call throws.
        CSCommunication communication = CSSceneManager.s_instance.GetComponent<CSCommunication>();
        typeof(CSCommunication).GetMethod("OnSocketReceiveData", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(communication, new object[] { packet, reply });
    }

    static Hashtable Reply(string key, object value)
    {
        // Each reply carries res 0 and size 0 next to its single payload key.
        Hashtable reply = new Hashtable();
        reply.Add("res", 0);
        reply.Add("size", 0);
        reply.Add(key, value);
        return reply;
    }

    static Hashtable Mission(string id, CSDatabase.MissionState state, int progress)
    {
        Hashtable mission = new Hashtable();
        mission.Add("id", id);
        // The state is stored as its int value, the way a parsed server reply would carry it.
        mission.Add("status", (int)state);
        mission.Add("progress", progress);
        return mission;
    }

    // A label of each row of the missions list, in list order.
    static string[] Rows(Transform screen, string label)
    {
        // Rows are sorted by descending localPosition.y so the list is read from the top down,
        // whatever the transforms' child order.
        Transform list = screen.Find("List");
        return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i))
            .OrderByDescending(row => row.localPosition.y).Select(row => row.Find(label).GetComponent<UILabel>().text).ToArray();
    }
}
