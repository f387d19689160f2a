using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GmToolTests
{
    // The GM panel a tester opens from the settings screen (FavoriteManager) gives the player coins: Coin, then
    // the general coin, an amount, Send; offline the command comes back through NoticeUpdate and changes the player.
    // Lv, then player exp, gives exp that spans two levels, each at its own level's cost.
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

        Assert.Equal(coins + 5000, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.False(CSFavoriteManager.s_instance.transform.Find("WaitServer").gameObject.activeSelf);

        int lv = CSDataCenter.m_PKHallRoad.LV;                         // player exp enough for the next two levels
        Engine.Click(panel, "Types/Lv");
        panel.Find("CodeTypes").GetChild(1).gameObject.SendMessage("OnClick");
        panel.Find("Count").GetComponent<UILabel>().text = (CSDatabase.instance.GetHallroadExp(lv) - CSDataCenter.m_PKHallRoad.Exp +
            CSDatabase.instance.GetHallroadExp(lv + 1) + 1).ToString();
        Engine.Click(panel, "BtnSend");
        Engine.Frames(5);
        CSFavoriteManager.s_CheckShow = false;

        Assert.Equal(lv + 2, CSDataCenter.m_PKHallRoad.LV);
        Assert.Equal(1, CSDataCenter.m_PKHallRoad.Exp);
    }
}
