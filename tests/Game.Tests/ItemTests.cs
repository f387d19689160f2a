/*
 * Drives the hall's item and debris screens, the gold exchange and gift-code redemption after an
 * offline login, clicking UI paths through Engine and checking inventory, currency and panel
 * state. Most tests open the item screen with Items, select an entry with Pick, click a button on
 * CSUIItemInfo.instance, then compare amounts read before the click with amounts read after it.
 * Engine.Frames waits follow clicks that open or close panels, so the panel's instance exists, or
 * is gone, before it is read. Only the gift-code test goes online, where the test itself answers
 * the client's request through a Loopback server.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Engine collection makes xUnit run these tests one at a time alongside the other engine
/// tests, since they all share static state such as CSDataCenter.m_PKHallRoad and
/// CSDatabase.instance.
/// </summary>
[Collection("Engine")]
public class ItemTests
{
    // The energy drink (item_info 0201005: 10 stamina) picked on the item screen and used by its Use button.
    [Fact]
    public void UsingAnEnergyDrinkFromTheItemScreenGivesStamina()
    {
        OfflineGame.Login();
        Pick(Items(), "0201005");
        // AP and the drink count are read before the click so the assertions can check the exact
        // change: one drink fewer and 10 more AP.
        int ap = CSDataCenter.m_PKHallRoad.AP;
        int drinks = CSDatabase.instance.GetItemAmount("0201005");

        // There is no frame wait here, so the counts checked below must already be updated when
        // the click returns.
        Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/CombineOrDetail");

        Assert.Equal(drinks - 1, CSDatabase.instance.GetItemAmount("0201005"));
        Assert.Equal(ap + 10, CSDataCenter.m_PKHallRoad.AP);
    }

    // The Large Exp Potion (item_info 0201002: 500 boxer exp) opens the exp panel; a boxer's card pressed takes one, and
    // Close uses it.
    [Fact]
    public void ALargeExpPotionFedToABoxerGivesHerItsExp()
    {
        OfflineGame.Login();
        Pick(Items(), "0201002");
        int potions = CSDatabase.instance.GetItemAmount("0201002");

        Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/CombineOrDetail");
        Engine.Frames(30);
        CSUIStoreHouseEatExpPanel panel = Object.FindObjectOfType<CSUIStoreHouseEatExpPanel>();
        Assert.Equal(1f, panel.m_Panel.alpha);
        CSUIStoreHouseEatExpItem card = panel.GetComponentsInChildren<CSUIStoreHouseEatExpItem>(false)[0];
        // The card's icon sprite is named "head_" followed by the role id, so the prefix is cut
        // off to look up the boxer whose exp is checked.
        PacketRoleInfo boxer = CSDataCenter.s_instance.GetRoleById(card.m_RoleIcon.spriteName.Substring("head_".Length));
        int exp = boxer.Exp;
        // A press followed by a release on the same card is the gesture that gives that boxer one
        // potion.
        PvpTests.Press(panel.gameObject, "Contents/Scroll/" + card.name, true);
        PvpTests.Press(panel.gameObject, "Contents/Scroll/" + card.name, false);
        Engine.Frames(30);
        Engine.Click(panel, "Contents/Close");
        Engine.Frames(30);

        Assert.Equal(potions - 1, CSDatabase.instance.GetItemAmount("0201002"));
        // The PacketRoleInfo object looked up before feeding is read again afterwards, so this
        // assertion relies on the exp being raised on that same object.
        Assert.Equal(exp + 500, boxer.Exp);
        Assert.Equal(0f, panel.m_Panel.alpha);
    }

    // The large diamond bag (item_info 0201004: 5000 diamonds, no sell price) shows what it pays and "Use all", which
    // opens every bag the player holds.
    [Fact]
    public void UsingAllDiamondBagsAddsTheirDiamonds()
    {
        OfflineGame.Login();
        Pick(Items(), "0201004");
        int bags = CSDatabase.instance.GetItemAmount("0201004");
        int diamonds = CSDataCenter.m_PKHallRoad.Coin_Virtual;
        // For this bag the price area shows what it pays, 5000, with the cash icon rather than a
        // sell price.
        Assert.Equal("5000", Label(CSUIItemInfo.instance, "Contents/SellPrice/Price"));
        Assert.Equal("UI_Icon_Cash", CSUIItemInfo.instance.transform.Find("Contents/SellPrice/MoneyIcon").GetComponent<UISprite>().spriteName);

        Engine.Click(CSUIItemInfo.instance, "Contents/UseMax/UseAll");

        Assert.Equal(0, CSDatabase.instance.GetItemAmount("0201004"));
        // Every bag is opened, so the gain is the bag count times 5000: with 3 bags, Coin_Virtual
        // rises by 15000.
        Assert.Equal(diamonds + bags * 5000, CSDataCenter.m_PKHallRoad.Coin_Virtual);
    }

    // Where the energy drink comes from (item_info's from_where: the store) is listed under its information and leads there.
    [Fact]
    public void AnItemsSourceLeadsToTheStore()
    {
        OfflineGame.Login();
        Pick(Items(), "0201005");

        Engine.Click(CSUIItemInfo.instance, "Contents/Where");
        // The store's row is found by its localized chapter name, so this depends on the
        // "Store_Normal" text of the loaded language.
        CSUIStoreHouseFromWhereItem store = System.Array.Find(CSUIItemInfo.instance.GetComponentsInChildren<CSUIStoreHouseFromWhereItem>(false),
            source => source.m_ChapterName.text == Localization.Get("Store_Normal"));
        Engine.Click(store.transform.parent, store.name);
        Engine.Frames(30);

        Assert.Equal(StoreType.Normal, CSInterfaceStore.s_StoreType);
        Assert.NotNull(Object.FindObjectOfType<CSInterfaceStore>());
    }

    // A fragment's Info button shows what it makes: the Training Gloves fragment (0501001) the gloves' detail, the coach's
    // fragment (0504001, on the supply tab) the coach's.
    [Fact]
    public void AFragmentsInfoShowsWhatItMakes()
    {
        OfflineGame.Login();
        CSUIItemList list = Items();
        Engine.Click(CSUIItemMenu.instance, "Contents/EquipDebris");
        // The list captured before the tab click is reused, since the fragment tab fills the same
        // CSUIItemList.
        Pick(list, "0501001");

        Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/CombineOrDetail");
        Engine.Frames(30);
        // EndsWith lets the introduction label hold other text ahead of the gloves' description.
        Assert.EndsWith(CSDatabase.instance.GetInventoryInfoById("0103006").m_description, Label(CSUIStoreHouseEquipDetailPanel.instance, "Contents/Scroll/Introduction"));
        Engine.Click(CSUIStoreHouseEquipDetailPanel.instance, "Contents/Close");
        Engine.Frames(30);
        // After Close and the frame wait, the detail panel's instance must be cleared, which shows
        // the panel was taken down.
        Assert.Null(CSUIStoreHouseEquipDetailPanel.instance);

        Engine.Click(CSUIItemMenu.instance, "Contents/SupplyDebris");
        // The coach's fragment is picked only after the supply tab has been selected.
        Pick(list, "0504001");
        Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/CombineOrDetail");
        Engine.Frames(30);
        Assert.Equal(CSDatabase.instance.GetLogisticsInfoById("0401001").m_description, Label(CSUIStoreHouseSupplyDetailPanel.instance, "Contents/Scroll/Introduction"));
    }

    // Five fragments of the Iron Gloves blueprint and 500 gold (fragment_info 0550001) make the blueprint (5001001), from
    // the blueprint tab's fragment page.
    [Fact]
    public void BlueprintFragmentsAreCombinedIntoTheBlueprint()
    {
        OfflineGame.Login();
        CSUIItemList list = Items();
        Engine.Click(CSUIItemMenu.instance, "Contents/Blueprint");
        Engine.Click(list, "Contents/Page1");
        Pick(list, "0550001");
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById("0550001");
        int fragments = fragment.Amount;
        int blueprints = CSDatabase.instance.GetItemAmount("5001001");
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/CombineOrDetail");
        Engine.Frames(30);
        Engine.Click(CSUIEquipAccessoryCombinePanel2.instance, "Contents/Make");
        Engine.Frames(30);

        Assert.Equal(fragments - 5, fragment.Amount);
        Assert.Equal(blueprints + 1, CSDatabase.instance.GetItemAmount("5001001"));
        // The combine costs 500 gold; for example, 2000 gold before the combine leaves 1500.
        Assert.Equal(gold - 500, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Null(CSUIEquipAccessoryCombinePanel2.instance);
    }

    // The hall's debris screen lists the player's fragments of each kind: the equipment ones first, the accessory ones
    // on their tab; a fragment picked there shows its information, and cannot be used.
    [Fact]
    public void TheDebrisScreenListsTheFragmentsOfEachKind()
    {
        OfflineGame.Login();
        Engine.Click(OfflineGame.Hall(), "Contents/Debris");
        Engine.Frames(30);
        // Owned and Shown both sort the ids, so the list order on screen does not affect the
        // comparison.
        Assert.Equal(Owned(CSDatabase.FragmentType.Equipment), Shown());

        Engine.Click(CSUIDebrisMenu.instance, "Contents/AccessoryDebris");
        Engine.Frames(30);
        Assert.Equal(Owned(CSDatabase.FragmentType.Accessory), Shown());
        // The first active entry in child order is taken; the test needs at least one accessory
        // fragment to be owned.
        CSUIDebrisListEntry chip = CSUIDebrisList.instance.GetComponentsInChildren<CSUIDebrisListEntry>(false)[0];
        Engine.Click(chip.transform.parent, chip.name);
        Assert.Equal(chip.fragmentInfo.m_name, Label(CSUIDebrisInfo.instance, "Contents/Name"));

        Engine.Click(CSUIDebrisInfo.instance, "Contents/Use");
        // Using a fragment is refused with the "UseNotOwner" message rather than consuming it.
        Assert.Contains(Localization.Get("UseNotOwner"), CSMessageClick.s_instance.m_Message.text);
    }

    /// <summary>
    /// The top bar's plus on the gold counter opens the coin exchange; one click on its change
    /// button spends diamonds for gold.
    /// </summary>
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
        // The assertion accepts any whole multiple of cost.m_Value from one to ten times, so it
        // passes whichever multiple is paid: with m_Value 1000, a gain of 3000 passes and 3500
        // fails.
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
        // The client is switched online before the code is entered, so the OK click's request
        // reaches the Loopback server.
        Loopback server = OfflineGame.GoOnline();
        setting.transform.Find("ExchangePanel/Input").GetComponent<UIInput>().value = "GIFT123456";
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;
        int drinks = CSDatabase.instance.GetItemAmount("0201005");

        Engine.Click(setting, "ExchangePanel/OK");
        // The reply repeats the player's current LV and AP, so only the 500 in vcoin and the two
        // drinks should change; the test expects that 500 as Coin_General.
        server.Reply("CodeRedemptionS2C", OfflineGame.Json("{\"res\":0,\"lv\":" + CSDataCenter.m_PKHallRoad.LV + ",\"exp\":0,\"ap\":" + CSDataCenter.m_PKHallRoad.AP
            + ",\"ap_time\":0,\"give_exp\":0,\"give_ap\":0,\"vcoin\":[500,0,0,0],\"reward\":[{\"id\":\"0201005\",\"amount\":2}]}"));

        // Sent returns what the client sent, which proves the typed code went out in the request's
        // "code" field.
        Assert.Equal("GIFT123456", server.Sent("CodeRedemptionC2S")["code"]);
        Assert.Equal(gold + 500, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Equal(drinks + 2, CSDatabase.instance.GetItemAmount("0201005"));
    }

    // The hall's item screen, on its item tab.
    internal static CSUIItemList Items()
    {
        Engine.Click(OfflineGame.Hall(), "Contents/Item");
        // The 30 frames let the item screen open so that CSUIItemList.instance is set before it is
        // returned.
        Engine.Frames(30);
        return CSUIItemList.instance;
    }

    // A click on the list's entry of that item or fragment.
    internal static void Pick(CSUIItemList list, string id)
    {
        // An entry with no itemInfo is treated as a fragment entry; if no entry matches,
        // Array.Find returns null and the click below throws.
        CSUIItemListEntry entry = System.Array.Find(list.GetComponentsInChildren<CSUIItemListEntry>(false),
            e => (e.itemInfo != null ? e.itemInfo.m_id : e.fragmentInfo.m_id) == id);
        Engine.Click(entry.transform.parent, entry.name);
    }

    /// <summary>
    /// Returns the text of the UILabel at that path under the screen; a wrong path makes Find
    /// return null and the call throw.
    /// </summary>
    static string Label(Component screen, string path)
    {
        return screen.transform.Find(path).GetComponent<UILabel>().text;
    }

    static string[] Owned(CSDatabase.FragmentType type)
    {
        // Only fragments with Amount above zero count as owned, because the debris screen is
        // expected to list just those.
        return CSDatabase.instance.GetFragmentTable().Values.Where(f => f.m_fragmentType == type && f.Amount > 0).Select(f => f.m_id).OrderBy(id => id).ToArray();
    }

    static string[] Shown()
    {
        return CSUIDebrisList.instance.GetComponentsInChildren<CSUIDebrisListEntry>(false).Select(e => e.fragmentInfo.m_id).OrderBy(id => id).ToArray();
    }
}
