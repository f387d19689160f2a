using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AssassinTests
{
    // The assassin screen's battle button brings on the event's boss and opens the fight's preparation screen; its fight
    // button asks the server to play the event's chapter, and the reply spends the chapter's AP as the fight starts.
    [Fact]
    public void BattleButtonEntersTheBossFightThroughPlayAssassin()
    {
        OfflineGame.Login();
        Engine.Frames(30);
        // The boss event arrives in the activity list; the lobby's entry asks for the player's boss (the offline reply), then opens the event's screen.
        Loopback server = Loopback.Connect();
        server.Reply("GetActivityS2C", OfflineGame.Json("{ \"res\": 0, \"list\": [ { \"id\": \"77\", \"title\": \"Boss\", \"stime\": 0, " +
            "\"etime\": 4102444800000, \"icon\": \"\", \"contents\": \"\", \"type\": 9 } ] }"));
        CSDataCenter.s_instance.LoadAssassinInfo(OfflineGame.LobbyButton(CSLobbyButton.LOBBYBUTTONTYPE.ASSASSIN).ChangeScene);
        Engine.Frames(30);
        CSNetworkManager.s_instance.SetNetwork(OfflineGame.OnlineWorld);
        CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(8001010);
        Assert.Equal(chapter.m_ID, CSDataCenter.s_instance.m_NowAsnChapter);
        int ap = CSDataCenter.m_PKHallRoad.AP;

        Object.FindObjectOfType<CSInterfaceAssassin>().m_BattleBtn.transform.Find("Button").gameObject.SendMessage("OnClick");
        Engine.Frames(30);
        Assert.Equal("InterfaceFighting", CSUIsManager.s_MainPanel.name);
        Assert.Equal(chapter.m_NPCID, CSGameManager.s_FightingNpcInfo.m_id);
        CSUIsManager.s_MainPanel.transform.Find("BtnFightManual").gameObject.SendMessage("OnClick");
        Assert.Equal(chapter.m_ID.ToString(), server.Sent("playAssassinC2S")["chapterId"]);
        server.Reply("playAssassinS2C", OfflineGame.Json("{ \"res\": 0, \"rs\": 0 }"));

        Assert.Equal(ap - chapter.m_AP_Fail, CSDataCenter.m_PKHallRoad.AP);
    }
}
