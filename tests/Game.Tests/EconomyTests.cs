/*
 * Drives the economy screens through the UI as a player would and checks what each action does to
 * the coins, diamonds, stamina and items kept in CSDataCenter.m_PKHallRoad and CSDatabase. Offline
 * tests log in with OfflineGame.Login. Online tests either start a GameServer or switch to a
 * Loopback with GoOnline: its Reply feeds a scripted server answer after the client's request, and
 * its Sent returns what the client sent, or null. Several logins end the AI-fight tutorial first,
 * because the top bar's buttons stay closed until then. The refusal and shortfall tests check that
 * balances stay as they were and that an unaffordable action sends nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EconomyTests
{
    // The lobby's top-up button and the top bar's diamond button (top-up switched on by the shipped settings) open the
    // top-up screen; a product's purchase goes to the store, which never charges: nothing is granted.
    [Fact]
    public void PurchaseThroughTheTopUpScreenEndsUnpaid()
    {
        OfflineGame.Login(() => CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI));     // the top bar's buttons open after the AI fight
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        // The lobby's top-up button is tried first. The screen is then closed so the top bar's
        // diamond button can be shown to open it on its own.
        Engine.Click(CSInterfaceLobby.s_instance, "NormalIAP/STOREDVALUE/Button");
        Engine.Until(() => CSInterfaceIAP.s_instance != null);
        Engine.Click(CSInterfaceIAP.s_instance, "BtnClose");
        // Waiting for the screen to be gone keeps the next wait from being met by the old
        // instance.
        Engine.Until(() => CSInterfaceIAP.s_instance == null);
        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/CoinVirtual/Plus");
        Engine.Until(() => CSInterfaceIAP.s_instance != null);
        Engine.Frames(5);
        // Only active items are collected, so their count must equal the products not marked
        // m_IsHide.
        CSInterfaceIAPItem[] items = CSInterfaceIAP.s_instance.GetComponentsInChildren<CSInterfaceIAPItem>(false);
        Assert.Equal(CSDataCenter.s_instance.GetAllIAPData().Count(product => !product.m_IsHide), items.Length);     // the shipped products

        // The empty path clicks the item's own object, which starts that product's purchase.
        Engine.Click(items[0], "");

        // The store never charges, so diamonds stay the same, the failure message shows, and the
        // wait-for-server panel is closed again.
        Assert.Equal(diamonds, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.Equal(Localization.Get("PurchaseFailed"), OfflineGame.Message());
        Assert.False(CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf);
    }

    // Online: the top bar's diamond button opens the top-up screen with the game server's product; a purchase the store
    // reports paid is sent to the server for its check, which refuses the receipt, and no diamonds are granted.
    [Fact]
    public void TopUpScreenListsTheServersProductAndARefusedReceiptGrantsNothing()
    {
        Engine.Reset();
        int port;
        GameServer server = Engine.StartServer(out port);
        try
        {
            OfflineGame.LoginOnline(port, () => CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI));
            Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/CoinVirtual/Plus");
            Engine.Frames(5);
            CSInterfaceIAPItem item = CSInterfaceIAP.s_instance.GetComponentInChildren<CSInterfaceIAPItem>();
            // The title comes from the product list the test server sends.
            Assert.Equal("60 Diamonds", item.transform.Find("Title").GetComponent<UILabel>().text);
            int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;

            // Calls the store's result callback directly with a paid result and an order id; the
            // client then sends the receipt to the server for checking.
            CSIAPManager.onPayResult("1", "GPA.0001");         // the store reports the purchase paid
            // The server's refusal reaches the player as the IAPB_1002 message.
            Engine.Until(() => OfflineGame.Message() == Localization.Get("IAPB_1002"));

            Assert.Equal(diamonds, CSDataCenter.m_PKHallRoad.Coin_Virtual);
            Assert.False(CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf);
            // After the refusal the top-up screen stays open.
            Assert.NotNull(CSInterfaceIAP.s_instance);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void ActivitiesArriveWithTheirRewardTiers()
    {
        OfflineGame.Login();

        // Offline, the activity list is in place as soon as this returns; the asserts follow
        // without waiting for frames, and no callback is needed.
        CSDataCenter.s_instance.GetActivityDataFromServer(null);

        List<CSActivityData> activities = CSDataCenter.s_instance.GetActivityData();
        Assert.Equal(6, activities.Count);
        CSActivityData exchange = activities.Find(a => a.m_ID == "2011");
        Assert.Equal(ActivityType.Rank_ExchangeOne, exchange.m_Type);
        Assert.Equal(CSActivityData.OpenState.Doing, exchange.GetOpenState());
        // Activity 2011's reward tiers keep their order: first 10, then 100.
        Assert.Equal(new[] { "10", "100" }, exchange.m_Reward.ConvertAll(r => r.m_ID));
        Assert.Equal(5, exchange.m_Reward[0].m_Reward.Find(r => r.m_ID == "0501001").m_Amount);
        Assert.Equal("0201001", exchange.m_TargetItem);
        // Activity 900's first tier lists 8 of 0201006 among its target items.
        Assert.Equal(8, activities.Find(a => a.m_ID == "900").m_Reward[0].m_TargetItem.Find(r => r.m_ID == "0201006").m_Amount);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, activities.Find(a => a.m_ID == "1").m_LabelNote);
    }

    [Fact]
    public void SigningInClaimsTheNextDaysReward()
    {
        OfflineGame.Login();                                // the offline login has signed 20 days; today's not yet claimed
        // Index 20 is the 21st day, the one the next claim grants after the 20 signed days.
        CSRespondData.SignInData day = (CSRespondData.SignInData)CSDataCenter.s_instance.GetSignInData()[20];
        int owned = OfflineGame.Owned(day.id);

        Engine.Click(CSInterfaceLobby.s_instance, "SIGNIN_REWARD/Button");
        // No further click is needed, since the screen sends the claim itself. The 30 frames cover
        // the claim and the stamp.
        Engine.Frames(30);                                  // the screen claims today's reward by itself, then plays the stamp

        // 20 signed days plus today's claim gives 21, and the flag drops so the same day can't be
        // claimed twice.
        Assert.Equal(21, CSDataCenter.s_instance.m_AccSignIn);
        Assert.False(CSDataCenter.s_instance.m_SignInCanGet);
        Assert.Equal(owned + day.amount, OfflineGame.Owned(day.id));
    }

    [Fact]
    public void BuyingStaminaSpendsDiamonds()
    {
        OfflineGame.Login(() => CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI));     // the top bar's buttons open after the AI fight
        // The cost row of the next stamina purchase: m_Value is the stamina it grants, m_Cost its
        // diamond price.
        CSDatabase.CSCostData cost = CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyAP, true);
        int ap = CSDataCenter.m_PKHallRoad.AP;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        // m_Times counts purchases so far; one purchase raises it by one.
        int times = CSDatabase.instance.GetCost(CSDatabase.CostType.BuyAP).m_Times;
        // Pressing the AP shows its recovery time, and releasing it hides that again.
        PvpTests.Press(CSInterfaceBasicInfo.s_instance.gameObject, "All/BasicAll/AP", true);     // a press on the AP shows its recovery
        Engine.Frames(1);
        // The label begins with the RecoveryApOne text stripped of its ## marker.
        Assert.StartsWith(Localization.Get("RecoveryApOne").Replace("##", ""), CSInterfaceBasicInfo.s_instance.m_Lab_APTime.text);
        PvpTests.Press(CSInterfaceBasicInfo.s_instance.gameObject, "All/BasicAll/AP", false);
        Assert.False(CSInterfaceBasicInfo.s_instance.m_APTimeInfo.activeSelf);

        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/AP/Plus");
        Engine.Click(CSMessageChooseAP.s_instance, "BtnBuy");

        Assert.Equal(ap + cost.m_Value, CSDataCenter.m_PKHallRoad.AP);
        Assert.Equal(diamonds - cost.m_Cost, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.Equal(times + 1, CSDatabase.instance.GetCost(CSDatabase.CostType.BuyAP).m_Times);
    }

    [Fact]
    public void OneGachaDrawChargesItsPriceAndAddsTheDrawnPieces()
    {
        OfflineGame.Login();
        // The lottery type is set before the screen opens, so it shows the Normal pool and its
        // Normal/One button.
        CSInterfaceLottery.s_LotteryType = CSInterfaceLottery.LotteryType.Normal;
        Engine.Click(CSInterfaceLobby.s_instance, "GASHAPON/Button");
        Engine.Frames(60);
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;
        int pieces = OfflineGame.Owned("0505008");

        Engine.Click(CSInterfaceLottery.s_instance, "Normal/One");

        // A single normal draw costs the first Lottery_Normal cost row, paid in gold.
        Assert.Equal(gold - CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 0, true).m_Cost, CSDataCenter.m_PKHallRoad.Coin_General);
        // The drawn 0105008 arrives as m_ToFragmentAmount pieces of its fragment 0505008.
        Assert.Equal(pieces + CSDatabase.instance.GetInventoryInfoById("0105008").m_ToFragmentAmount, OfflineGame.Owned("0505008"));
    }

    // The gacha's banner: the image its event's row names (Lottery_Info), fetched from the settings' image address.
    [Fact]
    public void TheGachaShowsItsEventsBanner()
    {
        GameServer server = OfflineGame.LoginOnline();
        try
        {
            CSInterfaceLottery.s_LotteryType = CSInterfaceLottery.LotteryType.Normal;
            Engine.Click(CSInterfaceLobby.s_instance, "GASHAPON/Button");

            // The banner counts as shown only once its sprite is set, which needs the image to be
            // fetched from the server's address.
            Engine.Until(() => CSInterfaceLottery.s_instance != null && CSInterfaceLottery.s_instance.transform.Find("Normal/Banner").GetComponent<UI2DSprite>().sprite2D != null);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void WishPoolArrivesWithItsCostsAndStarSteps()
    {
        OfflineGame.Login();
        Loopback server = OfflineGame.GoOnline();

        // The two replies answer one request. The step 1 reply carries the pool type's cost, 5 of
        // 0202001. The step 0 reply carries the pool rows with their star intervals keyed by 100
        // and 300.
        CSDataCenter.s_instance.GetWishPoolDataFromServer(null);
        server.Reply("getWishPoolDataS2C", OfflineGame.Json("{ \"res\": 0, \"step\": 1, \"size\": 1, \"type\": \"31\", \"consume\": [ { \"0202001\": 5 } ] }"));
        server.Reply("getWishPoolDataS2C", OfflineGame.Json("{ \"res\": 0, \"step\": 0, \"size\": 0, \"data\": [ { \"id\": \"W1\", \"type\": \"31\", " +
            "\"title\": \"Wish\", \"interval\": { \"100\": [ \"0101001\" ], \"300\": [ \"0102006\", \"0103007\" ] } } ] }"));
        Engine.Click(CSInterfaceLobby.s_instance, "WISH/Button");
        Engine.Frames(2);
        CSInterfaceWish wish = Object.FindObjectOfType<CSInterfaceWish>();

        Assert.NotNull(server.Sent("getWishPoolDataC2S"));
        // Nothing has been gathered yet, and the goal shown is the 300 step.
        Assert.Equal("0/300", wish.transform.Find("ExchangeValue").GetComponent<UILabel>().text);
        // The pool's cost of 5 is shown with a plus sign.
        Assert.Equal("+5", wish.GetComponentInChildren<CSItemCount>().transform.Find("Value").GetComponent<UILabel>().text);
        CSDataCenter.CSWishPoolData pool = CSDataCenter.s_instance.GetWishPoolDataList()[0];
        Assert.Equal(31, pool.m_Type);
        Assert.Equal(5, pool.m_Consumables["0202001"]);
        Assert.Equal(new[] { "0102006", "0103007" }, pool.m_StarInterval[300]);

        // Type1 is the second pool's button; with one pool only, the click leaves the title empty
        // instead of failing.
        Engine.Click(wish, "List/Type1");                            // the second pool's button, with one pool only
        Assert.Equal(string.Empty, wish.transform.Find("Title").GetComponent<UILabel>().text);
    }

    [Fact]
    public void RefusedRepliesChangeNothing()
    {
        OfflineGame.Login(() => CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI));     // the top bar's buttons open after the AI fight
        Loopback server = OfflineGame.GoOnline();
        int general = CSDataCenter.m_PKHallRoad.Coin_General;
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        int ap = CSDataCenter.m_PKHallRoad.AP;
        int potions = CSDatabase.instance.GetItemAmount("0201001");

        Engine.Click(CSInterfaceLobby.s_instance, "STORE/Button");
        Engine.Until(() => server.Sent("GetStoreC2S") != null);
        // A store list holding one commodity, 0201001, which the store screen shows as a single
        // item.
        server.Reply("GetStoreS2C", OfflineGame.Json("{ \"res\": 0, \"commodity_list\": [ [ 0, \"0201001\", 1, 100, 0 ] ], \"refresh_times\": 0 }"));
        CSInterfaceStore store = CSInterfaceStore.s_instance;
        CSInterfaceStoreItem item = store.GetComponentInChildren<CSInterfaceStoreItem>();
        // Selecting the item comes first, then the buy button in the info panel sends
        // StoreShoppingC2S.
        Engine.Click(item, "");
        Engine.Click(store, "Info/Object/BtnBuy");
        // Error(1002) builds a refused reply; the client shows the StoreShopping_1002 text and the
        // item is not marked sold out.
        server.Reply("StoreShoppingS2C", OfflineGame.Error(1002));
        Assert.Equal(Localization.Get("StoreShopping_1002"), OfflineGame.Message());
        Assert.False(item.m_SoldOut.activeSelf);

        bool changed = false;
        // The callback runs only on success, so it must stay uncalled after the refusal.
        CSDataCenter.s_instance.ChangeRole("1100002", role => changed = true);
        server.Reply("ChangeRoleS2C", OfflineGame.Error(1003));
        Assert.Equal(Localization.Get("ChangeRole_1003"), OfflineGame.Message());
        Assert.False(changed);

        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/AP/Plus");
        Engine.Click(CSMessageChooseAP.s_instance, "BtnBuy");
        server.Reply("BuyAPS2C", OfflineGame.Error(1002));
        Assert.Equal(Localization.Get("BuyAP_1002"), OfflineGame.Message());

        // Setting the count to 3 makes any change visible. Opening the sign-in screen sends the
        // claim by itself.
        CSDataCenter.s_instance.m_AccSignIn = 3;
        Engine.Click(CSInterfaceLobby.s_instance, "SIGNIN_REWARD/Button");
        Engine.Frames(20);
        server.Reply("DoSigninS2C", OfflineGame.Error(1003));
        // This refusal shows a fixed English text rather than a localized key.
        Assert.Equal("The sign-in reward has already been collected", OfflineGame.Message());
        Assert.Equal(3, CSDataCenter.s_instance.m_AccSignIn);
        Assert.True(CSDataCenter.s_instance.m_SignInCanGet);

        int pieces = OfflineGame.Owned("0505008");
        CSInterfaceLottery.s_LotteryType = CSInterfaceLottery.LotteryType.Normal;
        Engine.Click(CSInterfaceLobby.s_instance, "GASHAPON/Button");
        Engine.Frames(60);
        Engine.Click(CSInterfaceLottery.s_instance, "Normal/One");
        server.Reply("StartGachaS2C", OfflineGame.Error(1002));
        Assert.Equal(Localization.Get("StartGacha_1002"), OfflineGame.Message());
        // The refused draw adds no fragments.
        Assert.Equal(pieces, OfflineGame.Owned("0505008"));

        Assert.Equal(general, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(diamonds, CSDataCenter.m_PKHallRoad.Coin_Virtual);
        Assert.Equal(ap, CSDataCenter.m_PKHallRoad.AP);
        Assert.Equal(potions, CSDatabase.instance.GetItemAmount("0201001"));
        // The role stays 1100001 after the refused change.
        Assert.Equal("1100001", CSDataCenter.m_PKRoleInfo.RoleID);
        // Five requests in all for the five refused actions, counted across their five kinds.
        Assert.Equal(5, server.m_Sent.FindAll(p => p.Key == "StoreShoppingC2S" || p.Key == "ChangeRoleC2S" || p.Key == "BuyAPC2S" || p.Key == "DoSigninC2S" || p.Key == "StartGachaC2S").Count);
    }

    [Fact]
    public void ShortOfMoneyNothingIsAskedAndTheTopUpIsOffered()
    {
        OfflineGame.Login(() => CSTutorialManager.Instance.TutorialEndOther(TutorialType.BattleAI));     // the top bar's buttons open after the AI fight
        Loopback server = OfflineGame.GoOnline();
        Engine.Click(CSInterfaceLobby.s_instance, "STORE/Button");
        Engine.Until(() => server.Sent("GetStoreC2S") != null);
        server.Reply("GetStoreS2C", OfflineGame.Json("{ \"res\": 0, \"commodity_list\": [ [ 0, \"0201001\", 1, 100, 0 ] ], \"refresh_times\": 0 }"));
        CSInterfaceStore store = CSInterfaceStore.s_instance;
        // Gold and diamonds are lowered so that neither the store item nor stamina can be paid
        // for.
        CSDataCenter.m_PKHallRoad.Coin_General = 99;
        CSDataCenter.m_PKHallRoad.Coin_Virtual = 0;

        Engine.Click(store.GetComponentInChildren<CSInterfaceStoreItem>(), "");
        Engine.Click(store, "Info/Object/BtnBuy");
        // The store turns the buy down locally with Not Enough Money.
        Assert.Equal(Localization.Get("Not Enough Money"), OfflineGame.Message());
        Engine.Click(CSInterfaceBasicInfo.s_instance, "All/BasicAll/AP/Plus");
        Engine.Click(CSMessageChooseAP.s_instance, "BtnBuy");
        // The stamina purchase instead asks whether to go to the top-up screen.
        Assert.Equal(Localization.Get("GoIAP"), CSMessageChoose.s_instance.m_Message.text);

        // Both shortfalls are caught before a request goes out.
        Assert.Null(server.Sent("StoreShoppingC2S"));
        Assert.Null(server.Sent("BuyAPC2S"));
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");     // the shortfall's question leads to the top-up screen
        Engine.Until(() => CSInterfaceIAP.s_instance != null);
    }
}
