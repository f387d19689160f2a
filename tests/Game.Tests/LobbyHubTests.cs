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
        OfflineGame.Login();
        CSSceneManager.s_instance.m_LockSystem = true;          // as the settings file's lock column switches it on
        CSDataCenter.m_PKHallRoad.LV = 7;
        GameObject group = new GameObject("PVP");
        group.transform.parent = CSInterfaceLobby.s_instance.transform;
        GameObject go = new GameObject("Button");
        go.SetActive(false);
        go.transform.parent = group.transform;
        UISprite back = go.AddComponent<UISprite>();
        CSLobbyButton button = go.AddComponent<CSLobbyButton>();
        button.m_LobbyButtonType = CSLobbyButton.LOBBYBUTTONTYPE.PVP;
        button.m_LockType = CSDatabase.LockType.PVP;
        go.SetActive(true);

        Assert.Equal(Color.black, back.color);
        button.ChangeScene();
        Engine.Frames(30);
        Assert.Null(Object.FindObjectOfType<CSInterfacePVP>());
        Assert.Contains("8", CSMessageDisplay.s_instance.m_Message.text);

        CSDataCenter.m_PKHallRoad.LV = 8;
        go.SetActive(false);
        go.SetActive(true);                                     // the lobby shown again
        Assert.Equal(Color.white, back.color);
        button.ChangeScene();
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
        equipIn[(int)CSDatabase.EquipOrder.Gloves] = "0103007"; // iron gloves instead of the starter's: its hair and shoes left
        CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Bikini);
        Engine.Frames(30);
        CSUIInventoryItemEquipment[] items = Object.FindObjectsByType<CSUIInventoryItemEquipment>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        CSUIInventory.instance.ChangeEquipItem(System.Array.Find(items, item => item.baseInfo.m_id == "0102006"));
        Assert.Equal(0f, CSDataCenter.GetEquipAddition(equipIn).Defense_Jab);

        CSUIInventory.instance.ChangeEquipItem(System.Array.Find(items, item => item.baseInfo.m_id == "0102020"));

        Assert.Equal("0102020", equipIn[(int)CSDatabase.EquipOrder.Bikini]);
        Assert.Equal(5f, CSDataCenter.GetEquipAddition(CSDataCenter.m_PKRoleInfo.EquipIn).Defense_Jab);
    }

    // The lobby's news button (shown when the settings give a news page) opens the news panel, which fetches the page
    // from the server and shows its HTML as text in the page frame.
    [Fact]
    public void NewsButtonShowsTheServersNewsAsText()
    {
        OfflineGame.Login();
        string folder = Path.Combine(Path.GetDirectoryName(Application.temporaryCachePath), "server");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "news.html"), "<html><body><h1>Update</h1><p>New boxers &amp; suits</p></body></html>");
        int port;
        GameServer server = Engine.StartServer(out port, folder: folder);
        try
        {
            CSSceneManager.s_instance.m_NewsURL = "http://127.0.0.1:" + port + "/news.html";   // as the settings file gives it
            OfflineGame.LobbyButton(CSLobbyButton.LOBBYBUTTONTYPE.NEWS).LoadChildUI();
            Engine.Until(() => GameObject.Find("BANewsText") != null);

            Assert.Equal("Update\nNew boxers & suits", GameObject.Find("BANewsText").GetComponent<UILabel>().text);
        }
        finally
        {
            server.Stop();
        }
    }
}
