using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LobbyHubTests
{
    // The arena's lobby button under its TutorialAndLock level (8): darkened, and its click only says the level it needs;
    // once the player reaches level 8 the button lights up again and its click opens the arena.
    [Fact]
    public void LobbyButtonLockedBelowItsLevelOpensOnceThePlayerReachesIt()
    {
        OfflineGame.Login();                                    // the settings file's lock column switches the locks on
        CSDataCenter.m_PKHallRoad.LV = 7;
        // the lobby shown again: the ranking screen, then the top bar's return
        Engine.Click(CSInterfaceLobby.s_instance, "RANK/Button");
        Engine.Until(() => CSInterfaceBasicInfo.s_instance.m_Return.activeInHierarchy);
        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/Return");
        Engine.Until(() => CSInterfaceLobby.s_instance != null);
        UISprite back = CSInterfaceLobby.s_instance.transform.Find("PVP/Button").GetComponent<UISprite>();

        Assert.Equal(Color.black, back.color);
        Engine.Click(CSInterfaceLobby.s_instance, "PVP/Button");
        Engine.Frames(30);
        Assert.Null(Object.FindObjectOfType<CSInterfacePVP>());
        Assert.Contains("8", CSMessageDisplay.s_instance.m_Message.text);

        CSDataCenter.m_PKHallRoad.LV = 8;
        Engine.Frames(1);
        Assert.Equal(Color.white, back.color);
        Engine.Click(CSInterfaceLobby.s_instance, "PVP/Button");
        Engine.Frames(30);
        Assert.NotNull(Object.FindObjectOfType<CSInterfacePVP>());
    }

    // The starter set (suit_info 1: its skill 0302002, Iron Body, +5 jab defence, from 3 pieces): the player wears two
    // of its pieces and another bikini; wearing the third on the equipment screen adds the suit's bonus to her values.
    [Fact]
    public void WearingTheSuitsLastPieceAddsItsBonus()
    {
        OfflineGame.Login();
        string[] equipIn = CSDataCenter.m_PKRoleInfo.EquipIn;
        EquipmentScreen.Open("Gloves");
        EquipmentScreen.Wear("0103007");                       // iron gloves instead of the starter's: its hair and shoes left
        EquipmentScreen.Tab("Bikini");
        EquipmentScreen.Wear("0102006");
        Assert.Equal(0f, CSDataCenter.GetEquipAddition(equipIn).Defense_Jab);

        EquipmentScreen.Wear("0102020");

        Assert.Equal("0102020", equipIn[(int)CSDatabase.EquipOrder.Bikini]);
        Assert.Equal(5f, CSDataCenter.GetEquipAddition(CSDataCenter.m_PKRoleInfo.EquipIn).Defense_Jab);
    }

    // The lobby's news button (shown when the settings give a news page) opens the news panel, which fetches the page
    // from the server and shows its HTML as text in the page frame; its close button takes the panel and the page away.
    [Fact]
    public void NewsButtonShowsTheServersNewsAsTextUntilClosed()
    {
        OfflineGame.Login();
        int port;
        GameServer server = Engine.StartServer(out port);
        try
        {
            CSSceneManager.s_instance.m_NewsURL = "http://127.0.0.1:" + port + "/news";   // the settings file's page, at this test's port
            Engine.Click(CSInterfaceLobby.s_instance, "NEWS/Button");
            Engine.Until(() => GameObject.Find("BANewsText") != null);

            Assert.Equal("Boxing Angel\nWelcome to the ring! New boxers and suits arrive with each update.", GameObject.Find("BANewsText").GetComponent<UILabel>().text);
            Engine.Click(CSLoginPanel_News.s_instance, "BtnClose");
            Engine.Frames(1);
            Assert.Null(Object.FindObjectOfType<CSLoginPanel_News>());
            Assert.Null(GameObject.Find("BANewsText"));
        }
        finally
        {
            server.Stop();
        }
    }

    // With no event on, the lobby's fortification says so; its love room opens its screen.
    [Fact]
    public void FortificationSaysNoEventIsOnAndTheLoveRoomOpens()
    {
        OfflineGame.Login();

        Engine.Click(CSInterfaceLobby.s_instance, "FORTIFICATION/Button");
        Assert.Equal(Localization.Get("NoActivity"), OfflineGame.Message());
        Engine.Click(CSInterfaceLobby.s_instance, "LOVE_ROOM/Button");
        Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceLoveRoom");
    }
}
