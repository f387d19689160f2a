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
        CSInterfaceBasicInfo.s_instance.gameObject.SendMessage("ClickName");
        Engine.Frames(30);
        int coins = CSDataCenter.m_PKHallRoad.Coin_General;

        Object.FindObjectOfType<CSInterfaceSetting>().transform.Find("Panel/Favorite").gameObject.SendMessage("OnClick");
        Engine.Frames(5);
        Transform panel = CSFavoriteManager.s_instance.transform.Find("Panel");
        panel.Find("Types/Coin").gameObject.SendMessage("OnClick");
        panel.Find("CodeTypes").GetChild(0).gameObject.SendMessage("OnClick");
        panel.Find("Count").GetComponent<UILabel>().text = "5000";
        panel.Find("BtnSend").gameObject.SendMessage("OnClick");
        Engine.Frames(5);
        CSFavoriteManager.s_CheckShow = false;

        Assert.Equal(coins + 5000, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.False(CSFavoriteManager.s_instance.transform.Find("WaitServer").gameObject.activeSelf);
    }
}
