using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ItemTests
{
    [Fact]
    public void UsingAnEnergyDrinkFromTheItemScreenGivesStamina()
    {
        OfflineGame.Login();
        CSUIBoxingHallPanel.OpenPanel("InterfaceLobby");
        Engine.Frames(30);
        CSUIBoxingHallMenu.instance.OnItemClick();
        Engine.Frames(30);
        CSUIItemListEntry drink = System.Array.Find(CSUIItemList.instance.GetComponentsInChildren<CSUIItemListEntry>(true),
            entry => entry.itemInfo != null && entry.itemInfo.m_id == "0201005");
        drink.OnEntryClick();
        int ap = CSDataCenter.m_PKHallRoad.AP;
        int drinks = drink.itemInfo.Amount;

        CSUIItemInfo.instance.OnUseClick();

        Assert.Equal(drinks - 1, CSDatabase.instance.GetItemAmount("0201005"));
        Assert.Equal(ap + 10, CSDataCenter.m_PKHallRoad.AP);
    }

    [Fact]
    public void TheGoldFingerTurnsDiamondsIntoGold()
    {
        OfflineGame.Login();
        CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI);     // the top bar's buttons open after the AI fight
        Engine.Until(() => CSInterfaceBasicInfo.s_instance != null);
        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/CoinGeneral/Plus");
        Engine.Frames(5);
        CSDatabase.CSCostData cost = CSDatabase.instance.GetCostData(CSDatabase.CostType.ChangeCoin, true);
        int times = CSDatabase.instance.GetCost(CSDatabase.CostType.ChangeCoin).m_Times;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        CSInterfaceChangeCoin.s_instance.m_ChangeBtn.SendMessage("OnClick");

        int given = CSDataCenter.m_PKHallRoad.Coin_General - gold;
        Assert.Equal(diamonds - cost.m_Cost, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.True(given >= cost.m_Value && given <= cost.m_Value * 10 && given % cost.m_Value == 0);
        Assert.Equal(given.ToString(), CSInterfaceChangeCoin.s_instance.m_General_Value_R.text);
        Assert.Equal(times + 1, CSDatabase.instance.GetCost(CSDatabase.CostType.ChangeCoin).m_Times);
    }

    [Fact]
    public void AGiftCodeFromTheSettingsGivesItsRewards()
    {
        OfflineGame.Login();
        CSInterfaceSetting setting = SettingsTests.Open();
        Engine.Click(setting, "Panel/Exchange");
        Loopback server = OfflineGame.GoOnline();
        setting.transform.Find("ExchangePanel/Input").GetComponent<UIInput>().value = "GIFT123456";
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;
        int drinks = CSDatabase.instance.GetItemAmount("0201005");

        Engine.Click(setting, "ExchangePanel/OK");
        server.Reply("CodeRedemptionS2C", OfflineGame.Json("{\"res\":0,\"lv\":" + CSDataCenter.m_PKHallRoad.LV + ",\"exp\":0,\"ap\":" + CSDataCenter.m_PKHallRoad.AP
            + ",\"ap_time\":0,\"give_exp\":0,\"give_ap\":0,\"vcoin\":[500,0,0,0],\"reward\":[{\"id\":\"0201005\",\"amount\":2}]}"));

        Assert.Equal("GIFT123456", server.Sent("CodeRedemptionC2S")["code"]);
        Assert.Equal(gold + 500, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(drinks + 2, CSDatabase.instance.GetItemAmount("0201005"));
    }
}
