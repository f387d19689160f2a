/*
 * Tests the store opened from the lobby and from the arena, and the top-up screen, each after an
 * offline login. The purchase tests pick the first good that isn't sold out in the data center's
 * list and click the store item at the same index, so they rely on the item components being in
 * the list's order. Each test reads coin totals and owned counts before clicking, so only the
 * change its click made is checked.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The store's refresh, its PvP-currency goods and try-on, and the top-up screen's month card, in the offline world after its login.
[Collection("Engine")]
public class StoreTests
{
    // The lobby's store button.
    static CSInterfaceStore OpenStore()
    {
        OfflineGame.Login();
        Random.InitState(1);                                    // the offline store's random goods, whatever the login drew
        Engine.Click(CSInterfaceLobby.s_instance, "STORE/Button");
        Engine.Until(() => CSInterfaceStore.s_instance != null);
        Engine.Frames(30);
        return CSInterfaceStore.s_instance;
    }

    // An item of the store's list bought from its information panel, which then closes, and the store closed.
    [Fact]
    public void BuyingInTheStoreTakesTheCoinsAndAddsTheItem()
    {
        CSInterfaceStore store = OpenStore();
        ArrayList goods = CSDataCenter.s_instance.GetStoreDataByType(StoreType.Normal);
        // The index is kept instead of the object because it selects both the data entry and the
        // store item at that position; First throws if every good is sold out, which fails the
        // test.
        int index = goods.IndexOf(goods.Cast<CSStoreData>().First(g => !g.m_IsSoldOut));
        CSStoreData data = (CSStoreData)goods[index];
        CSInterfaceStoreItem item = store.GetComponentsInChildren<CSInterfaceStoreItem>(true)[index];
        int general = CSDataCenter.m_PKHallRoad.Coin_General;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        int owned = OfflineGame.Owned(data.m_ItemID);

        Engine.Click(item, "");
        Engine.Click(store, "Info/Object/BtnBuy");

        // m_CostType picks the currency: 0 charges general coins and 1 diamonds, while the other
        // total must not move. For a good costing 500 of type 0, general coins fall by 500 and
        // diamonds stay.
        Assert.Equal(general - (data.m_CostType == 0 ? data.m_Cost : 0), CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(diamonds - (data.m_CostType == 1 ? data.m_Cost : 0), CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.Equal(owned + data.m_ItemAmount, OfflineGame.Owned(data.m_ItemID));
        Assert.True(item.m_SoldOut.activeSelf);
        Assert.True(data.m_IsSoldOut);
        Engine.Click(store, "Info/BtnClose");
        Engine.Frames(30);
        Assert.False(store.m_InfoScript.gameObject.activeSelf);
        Engine.Click(store, "BtnClose");
        Engine.Frames(30);
        Assert.Null(CSInterfaceStore.s_instance);
    }

    /// <summary>
    /// A refresh, confirmed in its dialog, charges the StoreRefresh_Normal cost in diamonds, builds
    /// a new goods list and redraws the items and the label.
    /// </summary>
    [Fact]
    public void RefreshPaysItsCostAndListsNewGoods()
    {
        CSInterfaceStore store = OpenStore();
        ArrayList before = CSDataCenter.s_instance.GetStoreDataByType(StoreType.Normal);
        int cost = CSDatabase.instance.GetCostData(CSDatabase.CostType.StoreRefresh_Normal, true).m_Cost;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;

        Engine.Click(store, "BtnRefresh");
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");
        Engine.Frames(1);

        ArrayList after = CSDataCenter.s_instance.GetStoreDataByType(StoreType.Normal);
        Assert.Equal(diamonds - cost, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        // NotSame checks only that a different list object now comes back, not that its goods
        // differ.
        Assert.NotSame(before, after);
        Assert.Equal(1, CSDatabase.instance.GetCost(CSDatabase.CostType.StoreRefresh_Normal).m_Times);
        // The item count follows the new list's length, and the diamond label shows the new total
        // as text: 1200 diamonds and a cost of 100 must read "1100".
        Assert.Equal(after.Count, store.GetComponentsInChildren<CSInterfaceStoreItem>(true).Length);
        Assert.Equal((diamonds - cost).ToString(), store.m_CoinValue_Virtual.text);
    }

    [Fact]
    public void BuyingInThePvpStoreSpendsPvpCoins()
    {
        // The arena's exchange button opens its store.
        CSInterfacePVP arena = PvpTests.OpenArena(() => CSDataCenter.m_PKHallRoad.Coin_PVP = 100000);
        Engine.Click(arena, "ExchangeButton");
        Engine.Until(() => CSInterfaceStore.s_instance != null);
        Engine.Frames(30);
        CSInterfaceStore store = CSInterfaceStore.s_instance;
        Assert.Equal(StoreType.PVP, CSInterfaceStore.s_StoreType);
        ArrayList goods = CSDataCenter.s_instance.GetStoreDataByType(StoreType.PVP);
        int index = goods.IndexOf(goods.Cast<CSStoreData>().First(g => !g.m_IsSoldOut));
        CSStoreData data = (CSStoreData)goods[index];
        int general = CSDataCenter.m_PKHallRoad.Coin_General;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        int owned = OfflineGame.Owned(data.m_ItemID);

        Engine.Click(store.GetComponentsInChildren<CSInterfaceStoreItem>(true)[index], "");
        Engine.Click(store, "Info/Object/BtnBuy");

        // Only PvP coins pay here: a good costing 3000 leaves 97000, shown as "97000" in the PvP
        // label, while general coins and diamonds stay as they were read.
        Assert.Equal(100000 - data.m_Cost, CSDataCenter.m_PKHallRoad.Coin_PVP);
        Assert.Equal((100000 - data.m_Cost).ToString(), store.m_CoinValue_PVP.text);
        Assert.Equal(general, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(diamonds, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.Equal(owned + data.m_ItemAmount, OfflineGame.Owned(data.m_ItemID));
    }

    [Fact]
    public void TryingOnAStoreOutfitDressesThePreviewAndBuysNothing()
    {
        CSInterfaceStore store = OpenStore();
        ArrayList goods = CSDataCenter.s_instance.GetStoreDataByType(StoreType.Normal);
        int index = goods.IndexOf(goods.Cast<CSStoreData>().First(g => g.m_ItemID == "0503061"));     // the Blue Bikini's fragments
        int general = CSDataCenter.m_PKHallRoad.Coin_General;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        int owned = OfflineGame.Owned("0503061");

        Engine.Click(store.GetComponentsInChildren<CSInterfaceStoreItem>(true)[index], "");

        Assert.True(store.m_InfoScript.GetComponentsInChildren<CSTryWearing>(true)[0].gameObject.activeSelf);
        // The preview's fighter wears 0102006 in the bikini slot while its hair slot still matches
        // the player's own, so only the tried outfit changes.
        Assert.Equal("0102006", CSGameManager.s_FightingNpcInfo.m_equipIn[(int)CSDatabase.EquipOrder.Bikini]);
        Assert.Equal(CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Hair], CSGameManager.s_FightingNpcInfo.m_equipIn[(int)CSDatabase.EquipOrder.Hair]);
        Assert.Equal(general, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(diamonds, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.Equal(owned, OfflineGame.Owned("0503061"));
    }

    [Fact]
    public void TopUpScreenShowsTheMonthCardFromThePlayersData()
    {
        OfflineGame.Login(() => CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI));     // the top bar's buttons open after the AI fight
        // GoOnline returns the loopback whose Reply answers the IAP request just sent, here with a
        // single month-card entry.
        Loopback server = OfflineGame.GoOnline();
        CSDataCenter.s_instance.GetIapDataFromServer(null);
        server.Reply("GetIapbInfoS2C", OfflineGame.Json("{ \"res\": 0, \"list\": [ { \"id\": \"mono.gp_month\", \"name\": \"9098008\", \"note\": \"300\", \"coin\": 300, \"first_coin\": 300,"
            + " \"first_percentage\": 0, \"icon\": \"UI_Money_08\", \"vip\": 30, \"hiden\": 0, \"preferential\": 0, \"activity_coin\": 0, \"price\": 300 } ] }"));
        CSDataCenter.s_instance.Month = 2;                      // what the login's vip_times sets (SetVipData)

        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/CoinVirtual/Plus");
        Engine.Until(() => CSInterfaceIAP.s_instance != null);
        Engine.Frames(2);
        CSInterfaceIAP screen = CSInterfaceIAP.s_instance;
        CSInterfaceIAP_VIP vip = screen.GetComponentsInChildren<CSInterfaceIAP_VIP>(true)[0];
        // The VIP panel starts hidden and opens on BtnVIP, after which the month-card item and the
        // VIP labels are read.
        Assert.False(vip.gameObject.activeSelf);
        Engine.Click(screen, "BtnVIP");

        UILabel day = screen.GetComponentInChildren<CSInterfaceIAPItem>().transform.Find("Day").GetComponent<UILabel>();
        // With Month set to 2, the day label replaces "##" in IAP_MonthLast with the colour
        // prefix, then "2" and the closing "[-]".
        Assert.Equal(Localization.Get("IAP_MonthLast").Replace("##", CSMessage.s_Color + "2[-]"), day.text);
        CSDatabase.CSVIP normal = CSDatabase.instance.GetVipDataByLevel(0);
        CSDatabase.CSVIP month = CSDatabase.instance.GetVipDataByLevel(1);
        // The expected line colours both counts red inside blue text: "##" takes VIP level 0's
        // m_BuyApTimes and "@@" takes level 1's. With 3 and 6, the counts appear as
        // "[FF0000]3[135BAB]" and "[FF0000]6[135BAB]".
        string buyAp = "[135BAB]" + Localization.Get("VIP_BuyAP").Replace("##", "[FF0000]" + normal.m_BuyApTimes + "[135BAB]").Replace("@@", "[FF0000]" + month.m_BuyApTimes + "[135BAB]");
        Assert.True(vip.gameObject.activeSelf);
        // Any label in the panel, hidden ones included, may hold the line, so the test does not
        // depend on which label shows it.
        Assert.Contains(buyAp, vip.GetComponentsInChildren<UILabel>(true).Select(label => label.text));
    }
}
