using System.Collections;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class RankTests
{
    // The rank screen opened from the lobby asks its lists (offline replies), shows the top entries, and a tap on
    // an entry opens that player's detail with the boxer's equipment from getRoleDetail.
    [Fact]
    public void RankScreenShowsTheTopEntriesAndAnEntryOpensThePlayersDetail()
    {
        OfflineGame.Login();
        Engine.Frames(30);
        Engine.Click(CSInterfaceLobby.s_instance, "RANK/Button");
        Engine.Frames(30);

        CSInterfaceRankDataPanel panel = CSInterfaceRank.s_instance.m_RankDataPanel;
        Assert.Equal(3, CSInterfaceRank.s_instance.m_RankTopArray.Count);
        CSRank_PlayerData first = (CSRank_PlayerData)CSInterfaceRank.s_instance.m_RankTopArray[0];
        Transform entry = panel.transform.Find("Top/Rank0");
        Assert.Equal(first.m_RoleName, entry.Find("RoleName").GetComponent<UILabel>().text);
        ArrayList front = CSInterfaceRank.s_instance.m_RankForntArray;
        Assert.Equal(CSInterfaceRank.s_instance.m_SelfRankData.m_RoleRank - 1, ((CSRank_PlayerData)front[front.Count - 1]).m_RoleRank);

        entry.gameObject.SendMessage("OnClick");
        Engine.Frames(30);

        Transform info = panel.transform.Find("RoleInfo");
        Assert.True(info.gameObject.activeInHierarchy);
        Assert.Equal(first.m_RoleName, info.Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("head_" + first.m_RoleID, info.Find("Icon").GetComponent<UISprite>().spriteName);
        CSItemObject gloves = info.Find("Equip/2").GetComponentInChildren<CSItemObject>();
        Assert.Equal(CSDatabase.instance.GetFrameName(1, CSDatabase.instance.GetInventoryInfoById("0103006")), gloves.m_Frame.spriteName);
        Assert.Equal("0103006", CSGameManager.s_FightingNpcInfo.m_equipIn[2]);

        // Closed and tapped again online, where the server has no equipment for her (1001): the detail stays shut and
        // nothing is left waiting for the server.
        Engine.Click(info, "BtnClose");
        Engine.Frames(30);
        Loopback server = OfflineGame.GoOnline();
        entry.gameObject.SendMessage("OnClick");
        Assert.NotNull(server.Sent("getRoleDetailC2S"));
        server.Reply("getRoleDetailS2C", OfflineGame.Json("{ \"res\": 1001, \"roleInfo\": [] }"));
        Engine.Frames(30);
        Assert.False(info.gameObject.activeInHierarchy);
        Assert.False(CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf);
    }
}
