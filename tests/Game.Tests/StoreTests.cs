using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The store's refresh, its PvP-currency goods and try-on, and the top-up screen's month card, in the offline world after its login.
[Collection("Engine")]
public class StoreTests
{
    static CSInterfaceStore OpenStore(StoreType type)
    {
        CSInterfaceStore.s_StoreType = type;
        CSInterfaceStore store = OfflineGame.Open<CSInterfaceStore>("InterfaceStore");
        store.Init();
        return store;
    }

    [Fact]
    public void RefreshPaysItsCostAndListsNewGoods()
    {
        OfflineGame.Login();
        CSInterfaceStore store = OpenStore(StoreType.Normal);
        ArrayList before = CSDataCenter.s_instance.GetStoreDataByType(StoreType.Normal);
        int cost = CSDatabase.instance.GetCostData(CSDatabase.CostType.StoreRefresh_Normal, true).m_Cost;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;

        store.Click_Refresh();
        CSMessageChoose.s_instance.ClickOK();
        Engine.Frames(1);

        ArrayList after = CSDataCenter.s_instance.GetStoreDataByType(StoreType.Normal);
        Assert.Equal(diamonds - cost, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.NotSame(before, after);
        Assert.Equal(1, CSDatabase.instance.GetCost(CSDatabase.CostType.StoreRefresh_Normal).m_Times);
        Assert.Equal(after.Count, store.GetComponentsInChildren<CSInterfaceStoreItem>(true).Length);
        Assert.Equal((diamonds - cost).ToString(), store.m_CoinValue_Virtual.text);
    }

    [Fact]
    public void BuyingInThePvpStoreSpendsPvpCoins()
    {
        OfflineGame.Login();
        CSDataCenter.m_PKHallRoad.Coin_PVP = 100000;
        CSInterfaceStore store = OpenStore(StoreType.PVP);
        ArrayList goods = CSDataCenter.s_instance.GetStoreDataByType(StoreType.PVP);
        int index = goods.IndexOf(goods.Cast<CSStoreData>().First(g => !g.m_IsSoldOut));
        CSStoreData data = (CSStoreData)goods[index];
        int general = CSDataCenter.m_PKHallRoad.Coin_General;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        int owned = OfflineGame.Owned(data.m_ItemID);

        store.GetComponentsInChildren<CSInterfaceStoreItem>(true)[index].OnClick();
        store.m_InfoScript.Click_Buy();

        Assert.Equal(100000 - data.m_Cost, CSDataCenter.m_PKHallRoad.Coin_PVP);
        Assert.Equal((100000 - data.m_Cost).ToString(), store.m_CoinValue_PVP.text);
        Assert.Equal(general, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(diamonds, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.Equal(owned + data.m_ItemAmount, OfflineGame.Owned(data.m_ItemID));
    }

    [Fact]
    public void TryingOnAStoreOutfitDressesThePreviewAndBuysNothing()
    {
        OfflineGame.Login();
        Random.InitState(1);                                    // the offline store's random goods, whatever the login drew
        CSInterfaceStore store = OpenStore(StoreType.Normal);
        ArrayList goods = CSDataCenter.s_instance.GetStoreDataByType(StoreType.Normal);
        int index = goods.IndexOf(goods.Cast<CSStoreData>().First(g => g.m_ItemID == "0503061"));     // the Blue Bikini's fragments
        int general = CSDataCenter.m_PKHallRoad.Coin_General;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        int owned = OfflineGame.Owned("0503061");

        store.GetComponentsInChildren<CSInterfaceStoreItem>(true)[index].OnClick();

        Assert.True(store.m_InfoScript.GetComponentsInChildren<CSTryWearing>(true)[0].gameObject.activeSelf);
        Assert.Equal("0102006", CSGameManager.s_FightingNpcInfo.m_equipIn[(int)CSDatabase.EquipOrder.Bikini]);
        Assert.Equal(CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Hair], CSGameManager.s_FightingNpcInfo.m_equipIn[(int)CSDatabase.EquipOrder.Hair]);
        Assert.Equal(general, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(diamonds, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.Equal(owned, OfflineGame.Owned("0503061"));
    }

    [Fact]
    public void TopUpScreenShowsTheMonthCardFromThePlayersData()
    {
        OfflineGame.Login();
        Loopback server = OfflineGame.GoOnline();
        CSIAPManager.instance.m_IsUseIAP = true;
        GoogleIAB.init(string.Empty);
        CSDataCenter.s_instance.GetIapDataFromServer(null);
        server.Reply("GetIapbInfoS2C", OfflineGame.Json("{ \"res\": 0, \"list\": [ { \"id\": \"mono.gp_month\", \"name\": \"9098008\", \"note\": \"300\", \"coin\": 300, \"first_coin\": 300,"
            + " \"first_percentage\": 0, \"icon\": \"UI_Money_08\", \"vip\": 30, \"hiden\": 0, \"preferential\": 0, \"activity_coin\": 0, \"price\": 300 } ] }"));
        // Google Play answers the product query with the game's products (the billing stand-in knows none by itself).
        typeof(GoogleIABManager).GetMethod("RaiseQueryInventorySucceeded", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[]
            { new System.Collections.Generic.List<GooglePurchase>(), new System.Collections.Generic.List<GoogleSkuInfo> { new GoogleSkuInfo { productId = "mono.gp_month", price = "$1" } } });
        CSDataCenter.s_instance.Month = 2;                      // what the login's vip_times sets (SetVipData)

        CSInterfaceIAP screen = OfflineGame.Open<CSInterfaceIAP>("InterfaceIAP");
        Engine.Frames(2);
        CSInterfaceIAP_VIP vip = screen.GetComponentsInChildren<CSInterfaceIAP_VIP>(true)[0];
        Assert.False(vip.gameObject.activeSelf);
        screen.ClickVIP();

        UILabel day = screen.GetComponentInChildren<CSInterfaceIAPItem>().transform.Find("Day").GetComponent<UILabel>();
        Assert.Equal(Localization.Get("IAP_MonthLast").Replace("##", CSMessage.s_Color + "2[-]"), day.text);
        CSDatabase.CSVIP normal = CSDatabase.instance.GetVipDataByLevel(0);
        CSDatabase.CSVIP month = CSDatabase.instance.GetVipDataByLevel(1);
        string buyAp = "[135BAB]" + Localization.Get("VIP_BuyAP").Replace("##", "[FF0000]" + normal.m_BuyApTimes + "[135BAB]").Replace("@@", "[FF0000]" + month.m_BuyApTimes + "[135BAB]");
        Assert.True(vip.gameObject.activeSelf);
        Assert.Contains(buyAp, vip.GetComponentsInChildren<UILabel>(true).Select(label => label.text));
    }
}
