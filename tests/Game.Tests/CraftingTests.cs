using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CraftingTests
{
    [Fact]
    public void StarUpOfAGloveSpendsFragmentsAndGold()
    {
        CSDatabase.InventoryInfo glove = EquipInfo(TrainingGloves);
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(glove.m_CombineFrom);
        int lv = glove.m_lv;
        fragment.Amount = fragment.m_condition[lv];                 // the fragments the next star takes
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Upgrade");
        EquipmentScreen.ClickOK();
        Engine.Frames(60);

        Assert.Equal(lv + 1, glove.m_lv);
        Assert.Equal(0, fragment.Amount);
        Assert.Equal(gold - fragment.m_combineCostPrice[lv], CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.True(CSMessageStarUp.s_instance.m_Panel.gameObject.activeInHierarchy);   // the star-up message after the effect
    }

    [Fact]
    public void GloveIsCraftedFromItsFragments()
    {
        CSDatabase.InventoryInfo glove = EquipInfo("0103052");      // the one glove the offline player lacks
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(glove.m_CombineFrom);
        fragment.Amount = fragment.m_condition[0] + 2;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Upgrade");
        EquipmentScreen.ClickOK();

        Assert.NotNull(CSDatabase.instance.GetInventoryOwn(glove.m_id));
        Assert.True(glove.m_currentOwn);
        Assert.Equal(2, fragment.Amount);
        Assert.Equal(gold - fragment.m_combineCostPrice[0], CSDataCenter.m_PKHallRoad.Coin_General);
    }

    // The glove's slots: one that asks for a chip opens that chip's panel, whose button inserts it and raises the
    // boxer's values; a free slot opens the list of the accessories of its quality, whose button inserts the one
    // picked once confirmed.
    [Fact]
    public void AccessoriesAreInsertedIntoAGlovesSlots()
    {
        CSDatabase.InventoryInfo glove = EquipInfo(TrainingGloves);   // worn, its first three slots ask for the jab chip
        CSDatabase.ItemInfo chip = CSDatabase.instance.GetItemInfoById("0202001");
        int chips = chip.Amount;
        float jab = CSDataCenter.GetRoleEquipPropertyValue(CSDataCenter.m_PKRoleInfo).Jab;

        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Slots/Slot0");
        Engine.Frames(2);
        Engine.Click(CSUIEquipAccessoryInsertPanel.instance, "Contents/Button");

        Assert.Equal("0202001", glove.Slot[0]);
        Assert.Equal(chips - 1, chip.Amount);
        Assert.Equal(jab + CSDataCenter.GetComponentPropertyValue("0202001").Jab, CSDataCenter.GetRoleEquipPropertyValue(CSDataCenter.m_PKRoleInfo).Jab);

        Engine.Frames(30);
        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Slots/Slot3");
        Engine.Frames(30);
        CSUIAccessoryListEntry hookChip = Entry(entry => entry.itemInfo != null && entry.itemInfo.m_id == "0202003");
        int hookChips = hookChip.itemInfo.Amount;
        Engine.Click(hookChip, string.Empty);
        Engine.Click(CSUIEquipAccessoriesPanel.instance, "Contents/Detail/Button");
        EquipmentScreen.ClickOK();

        Assert.Equal("0202003", glove.Slot[3]);
        Assert.Equal(hookChips - 1, CSDatabase.instance.GetItemAmount("0202003"));
    }

    // A free slot's list shows the jab chip's fragments too; its button opens the panel that combines them, with what
    // the player owns of the chip's fragments and what one chip takes; its Make combines them for the gold it costs.
    [Fact]
    public void AccessoryFragmentsOpenTheirCombinePanel()
    {
        EquipInfo(TrainingGloves);
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById("0502001");
        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Slots/Slot3");
        Engine.Frames(30);

        Engine.Click(Entry(entry => entry.fragmentInfo == fragment), string.Empty);
        Engine.Click(CSUIEquipAccessoriesPanel.instance, "Contents/Detail/Button");
        Engine.Frames(30);

        CSUIEquipAccessoryCombinePanel combine = CSUIEquipAccessoryCombinePanel.instance;
        Assert.Equal(CSDatabase.instance.GetItemInfoById("0202001").m_name, Label(combine, "Contents/Name"));
        Assert.Equal(fragment.Amount + "/" + fragment.m_condition[0], Label(combine, "Contents/Own"));
        Assert.Equal(fragment.m_condition[0].ToString(), Label(combine, "Contents/Cost"));
        Assert.True(combine.transform.Find("Contents/Make").GetComponent<UIButton>().isEnabled);
        int fragments = fragment.Amount;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(combine, "Contents/Make");
        Engine.Frames(30);
        Engine.Click(CSUIEquipAccessoryCombinePanel2.instance, "Contents/Make");
        Engine.Frames(30);

        Assert.Equal(fragments - fragment.m_condition[0], fragment.Amount);
        Assert.Equal(gold - 500, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.Contains(fragment.m_name + "[-]" + Localization.Get("Combine_Success").Replace("##", ""), OfflineGame.Message());
        Assert.Null(CSUIEquipAccessoryCombinePanel2.instance);
    }

    [Fact]
    public void QualityUpOfAFullySlottedGlovePaysItsCost()
    {
        CSDatabase.InventoryInfo glove = EquipInfo(TrainingGloves);
        for (int i = 0; i < glove.Slot.Count; i++)
        {
            glove.Slot[i] = "0202001";
        }
        int quality = glove.Quality;
        int cost = CSDatabase.instance.GetCost(CSDatabase.CostType.EquipQualityUp).m_Value[quality].m_Cost;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Advance");
        EquipmentScreen.ClickOK();
        Engine.Frames(60);

        Assert.Equal(quality + 1, glove.Quality);
        Assert.Equal(gold - cost, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.True(CSMessageQualityUp.s_instance.m_Panel.gameObject.activeInHierarchy);

        // the new quality's slots ask for the hook chip: its insert panel crafts one from its fragments, then
        // equips it; once all are filled the glove goes up a quality again
        CSDatabase.ItemInfo hookChip = CSDatabase.instance.GetItemInfoById("0202004");
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(hookChip.m_CombineFrom);
        hookChip.Amount = 0;
        fragment.Amount = fragment.m_condition[0];
        for (int i = 0; i < glove.Slot.Count; i++)
        {
            Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Slots/Slot" + i);
            Engine.Frames(30);
            if (i == 0)
            {
                Engine.Click(CSUIEquipAccessoryInsertPanel.instance, "Contents/Button");
                Engine.Frames(30);
                Engine.Click(CSUIEquipAccessoryCombinePanel2.instance, "Contents/Make");
                Engine.Frames(30);
                Assert.Equal(1, hookChip.Amount);
                hookChip.Amount = glove.Slot.Count;
            }
            Engine.Click(CSUIEquipAccessoryInsertPanel.instance, "Contents/Button");
            Engine.Frames(30);
            Assert.Equal("0202004", glove.Slot[i]);
        }
        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Advance");
        EquipmentScreen.ClickOK();
        Engine.Frames(60);
        Assert.Equal(quality + 2, glove.Quality);
    }

    // The iron gloves' blueprint (5001001: a jab and a hook chip and 500 gold) shows beside their information; the
    // player owns the gloves already, so making them gives their fragments instead.
    [Fact]
    public void BlueprintOfOwnedGlovesMakesTheirFragments()
    {
        CSDatabase.InventoryInfo gloves = EquipInfo("0103007");
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(gloves.m_CombineFrom);
        int fragments = fragment.Amount;
        int jabChips = CSDatabase.instance.GetItemAmount("0202001");
        int hookChips = CSDatabase.instance.GetItemAmount("0202004");
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        Engine.Click(CSMakerFragment.s_instance, "Window/Maker");
        EquipmentScreen.ClickOK();
        Engine.Frames(30);

        Assert.Equal(fragments + 6, fragment.Amount);
        Assert.Equal(jabChips - 1, CSDatabase.instance.GetItemAmount("0202001"));
        Assert.Equal(hookChips - 1, CSDatabase.instance.GetItemAmount("0202004"));
        Assert.Equal(gold - 500, CSDataCenter.m_PKHallRoad.Coin_General);

        // online, a make the server refuses (1022, not enough gold): its message, and the wait is taken off the screen
        Loopback server = OfflineGame.GoOnline();
        Engine.Click(CSMakerFragment.s_instance, "Window/Maker");
        EquipmentScreen.ClickOK();
        Assert.NotNull(server.Sent("UseItemC2S"));
        server.Reply("UseItemS2C", OfflineGame.Error(1022));
        Assert.Equal(Localization.Get("UseItem_1022"), OfflineGame.Message());
        Assert.False(CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf);
        Assert.Equal(fragments + 6, fragment.Amount);
    }

    // The plus-buff panel of the information screen: a buff item picked, the gold button and its cost confirmed put
    // the item in the glove's first buff slot.
    [Fact]
    public void PlusBuffWithGoldFillsTheGlovesBuffSlot()
    {
        CSDatabase.InventoryInfo glove = EquipInfo(TrainingGloves);
        int items = CSDatabase.instance.GetItemAmount("0202013");
        int cost = CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffGeneral).m_Value[0].m_Cost;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;
        Engine.Click(CSUIEquipInfoPanel.instance, "Contents/PlusBuffButton");
        Engine.Frames(30);

        Engine.Click(System.Array.Find(CSUIEquipInfoPanel.instance.GetComponentsInChildren<CSItemObject>(false), item => item.m_Info.m_id == "0202013"), string.Empty);
        Engine.Click(CSUIEquipInfoPanel.instance, "PlusBuff/General");
        Engine.Click(CSUIEquipInfoPanel.instance, "PlusBuff/CheckCost/OK");
        Engine.Frames(60);

        Assert.Equal(new[] { "0202013" }, glove.m_BuffSlot.ToArray());
        Assert.Equal(items - 1, CSDatabase.instance.GetItemAmount("0202013"));
        Assert.Equal(gold - cost, CSDataCenter.m_PKHallRoad.Coin_General);
    }

    const string TrainingGloves = "0103006";                        // the offline player's worn gloves

    // The equipment screen's gloves, as the lobby's hall button opens it, and the information screen of a glove by
    // its hints button.
    static CSDatabase.InventoryInfo EquipInfo(string id)
    {
        OfflineGame.Login();
        EquipmentScreen.Open("Gloves");
        return EquipmentScreen.Info(id).inventoryInfo;
    }

    static CSUIAccessoryListEntry Entry(System.Predicate<CSUIAccessoryListEntry> match)
    {
        return System.Array.Find(CSUIEquipAccessoriesPanel.instance.GetComponentsInChildren<CSUIAccessoryListEntry>(false), match);
    }

    static string Label(Component screen, string path)
    {
        return screen.transform.Find(path).GetComponent<UILabel>().text;
    }
}
