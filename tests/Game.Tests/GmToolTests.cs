using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GmToolTests
{
    // J43: the GM panel a tester opens from the settings screen (FavoriteManager) gives the player coins: Coin, then
    // the general coin, an amount, Send; offline the command comes back through NoticeUpdate and changes the player.
    [Fact]
    public void GmPanelFromTheSettingsGivesThePlayerCoins()
    {
        OfflineGame.Login();
        Engine.Frames(30);
        CSFavoriteManager.s_CheckShow = true;
        CSInterfaceSetting setting = SettingsTests.Open();
        int coins = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(setting, "Panel/Favorite");
        Engine.Frames(5);
        Transform panel = CSFavoriteManager.s_instance.transform.Find("Panel");
        Engine.Click(panel, "Types/Coin");
        panel.Find("CodeTypes").GetChild(0).gameObject.SendMessage("OnClick");
        panel.Find("Count").GetComponent<UILabel>().text = "5000";
        Engine.Click(panel, "BtnSend");
        Engine.Frames(5);
        CSFavoriteManager.s_CheckShow = false;

        Assert.Equal(coins + 5000, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.False(CSFavoriteManager.s_instance.transform.Find("WaitServer").gameObject.activeSelf);
    }
}
