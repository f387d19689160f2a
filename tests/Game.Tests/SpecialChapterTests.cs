/*
 * Runs one path for each data row: an offline login at gym level 4, then the lobby button that
 * opens the named screen, its tab, the single chapter that tab lists, that chapter's information
 * panel and its start button, and last the manual fight button. Along the way it checks the listed
 * AP cost, the play-count label, the chapter handed to the game manager and the AP taken.
 */
using UnityEngine;
using Xunit;

// The dormitory and special chapters from their lobby buttons (locked below level 4): a day's chapter type picked on
// the screen's tab, its chapter's information, then the fight's preparation screen and its fight button.
[Collection("Engine")]
public class SpecialChapterTests
{
    [Theory]
    [InlineData("OUTSIDEGAME/Button", "InterfaceOutSideGame", "Buttons/Bouns", 1502010, "2/2")]
    [InlineData("SPECIAL/Button", "InterfaceSpecial", "Buttons/Hook", 1602010, "5/5")]
    public void ChapterPickedOnTheScreensTabStartsItsFight(string lobbyButton, string view, string tab, int chapterId, string playTimes)
    {
        OfflineGame.Login();
        CSDataManager.s_instance.SaveShowStory(0);
        PacketHallRoad gym = CSDataCenter.m_PKHallRoad;
        gym.LV = 4;
        CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(chapterId);
        Engine.Click(CSInterfaceLobby.s_instance, lobbyButton);
        Engine.Until(() => CSUIsManager.s_MainPanel != null && CSUIsManager.s_MainPanel.name == view);
        Engine.Frames(30);
        GameObject screen = CSUIsManager.s_MainPanel;

        Engine.Click(screen, tab);
        Engine.Frames(1);
        Transform list = screen.transform.Find("List");
        Assert.Equal(1, list.childCount);
        Assert.Equal(chapter.m_AP_Need.ToString(), list.GetChild(0).Find("Cost").GetComponent<UILabel>().text);
        Engine.Click(screen, "List/" + list.GetChild(0).name);
        Engine.Frames(30);
        CSInterfaceMapInfo info = screen.GetComponentInChildren<CSInterfaceMapInfo>();
        Assert.Equal(playTimes, info.transform.Find("PlayTimes").GetComponent<UILabel>().text);
        // AP is read here, after the list and the information panel, so the later check covers
        // only what starting the fight takes. The list shows m_AP_Need, but the drop asserted is
        // m_AP_Fail: 50 AP with an m_AP_Fail of 3 must leave 47.
        int ap = gym.AP;

        Engine.Click(info, "BtnBegin");
        Engine.Until(() => CSUIsManager.s_MainPanel.name == "InterfaceFighting");
        Assert.Same(chapter, CSGameManager.s_ChapterData);
        Engine.Click(CSUIsManager.s_MainPanel, "BtnFightManual");

        Assert.Equal(ap - chapter.m_AP_Fail, gym.AP);
        Engine.Until(() => Application.loadedLevelName == "Game");
    }
}
