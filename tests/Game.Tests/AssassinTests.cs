using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AssassinTests
{
    // The assassin screen's battle button brings on the event's boss and opens the fight's preparation screen; its fight
    // button asks the server to play the event's chapter, and the reply spends the chapter's AP as the fight starts.
    // The boss's pictures (the chapter's icon, its logo and warning) come from the settings' image address.
    [Fact]
    public void BattleButtonEntersTheBossFightThroughPlayAssassin()
    {
        GameServer server = OfflineGame.LoginOnline();
        try
        {
            // The boss event is in the server's activity list; the lobby's entry asks for the player's boss, then opens the event's screen.
            Engine.Click(CSInterfaceLobby.s_instance, "ASSASSIN/Button");
            Engine.Until(() => Object.FindObjectOfType<CSInterfaceAssassin>() != null);
            CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(8001010);
            Assert.Equal(chapter.m_ID, CSDataCenter.s_instance.m_NowAsnChapter);
            UILabel boss = Object.FindObjectOfType<CSInterfaceAsnInfo>().transform.Find("BossName").GetComponent<UILabel>();
            Engine.Until(() => boss.text == CSDatabase.instance.GetNpcInfoById(chapter.m_NPCID).m_name);
            CSInterfaceAssassin screen = Object.FindObjectOfType<CSInterfaceAssassin>();
            Engine.Until(() => screen.m_BossWarn.mainTexture != null);
            Assert.NotNull(screen.m_BossPic.mainTexture);
            Assert.NotNull(screen.m_BossLogo_L.mainTexture);
            int ap = CSDataCenter.m_PKHallRoad.AP;

            Engine.Click(screen.m_BattleBtn, "Button");
            Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceFighting");
            Assert.Equal(chapter.m_NPCID, CSGameManager.s_FightingNpcInfo.m_id);
            Engine.Click(CSUIsManager.s_MainPanel, "BtnFightManual");
            Engine.Until(() => CSDataCenter.m_PKHallRoad.AP == ap - chapter.m_AP_Fail);
        }
        finally
        {
            server.Stop();
        }
    }
}
