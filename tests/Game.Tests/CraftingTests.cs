using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CraftingTests
{
    [Fact]
    public void StarUpOfAGloveSpendsFragmentsAndGold()
    {
        CSDatabase.InventoryInfo glove = EquipInfo(true);
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(glove.m_CombineFrom);
        int lv = glove.m_lv;
        fragment.Amount = fragment.m_condition[lv];                 // the fragments the next star takes
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        CSUIEquipInfoPanel.instance.OnLevelUpClick();
        CSMessageChoose.s_instance.ClickOK();
        Engine.Frames(60);

        Assert.Equal(lv + 1, glove.m_lv);
        Assert.Equal(0, fragment.Amount);
        Assert.Equal(gold - fragment.m_combineCostPrice[lv], CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.True(CSMessageStarUp.s_instance.m_Panel.gameObject.activeInHierarchy);   // the star-up message after the effect
    }

    [Fact]
    public void GloveIsCraftedFromItsFragments()
    {
        CSDatabase.InventoryInfo glove = EquipInfo(false);
        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(glove.m_CombineFrom);
        fragment.Amount = fragment.m_condition[0] + 2;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        CSUIEquipInfoPanel.instance.OnLevelUpClick();
        CSMessageChoose.s_instance.ClickOK();

        Assert.NotNull(CSDatabase.instance.GetInventoryOwn(glove.m_id));
        Assert.True(glove.m_currentOwn);
        Assert.Equal(2, fragment.Amount);
        Assert.Equal(gold - fragment.m_combineCostPrice[0], CSDataCenter.m_PKHallRoad.Coin_General);
    }

    [Fact]
    public void ChipInsertedIntoAGloveSlotRaisesTheBoxersValues()
    {
        CSDatabase.InventoryInfo glove = EquipInfo(true);
        CSDatabase.ItemInfo chip = CSDatabase.instance.GetItemInfoById("0202001");     // the chip the glove's slots require
        chip.Amount = 1;
        glove.Slot[0] = string.Empty;
        CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Gloves] = glove.m_id;
        float jab = CSDataCenter.GetRoleEquipPropertyValue(CSDataCenter.m_PKRoleInfo).Jab;

        CSUIEquipInfoPanel.instance.OnSlotClick(0);
        Engine.Frames(2);
        CSUIEquipAccessoryInsertPanel.instance.OnMakeClick();

        Assert.Equal("0202001", glove.Slot[0]);
        Assert.Equal(0, chip.Amount);
        Assert.Equal(jab + CSDataCenter.GetComponentPropertyValue("0202001").Jab, CSDataCenter.GetRoleEquipPropertyValue(CSDataCenter.m_PKRoleInfo).Jab);
    }

    [Fact]
    public void QualityUpOfAFullySlottedGlovePaysItsCost()
    {
        CSDatabase.InventoryInfo glove = EquipInfo(true);
        for (int i = 0; i < glove.Slot.Count; i++)
        {
            glove.Slot[i] = "0202001";
        }
        int quality = glove.Quality;
        int cost = CSDatabase.instance.GetCost(CSDatabase.CostType.EquipQualityUp).m_Value[quality].m_Cost;
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        CSUIEquipInfoPanel.instance.OnQualityUpClick();
        CSMessageChoose.s_instance.ClickOK();
        Engine.Frames(60);

        Assert.Equal(quality + 1, glove.Quality);
        Assert.Equal(gold - cost, CSDataCenter.m_PKHallRoad.Coin_General);
        Assert.True(CSMessageQualityUp.s_instance.m_Panel.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ChipDetachedFromAGloveSlotCostsGold()
    {
        CSDatabase.InventoryInfo glove = EquipInfo(true);
        glove.Slot[0] = "0202001";
        Loopback server = OfflineGame.GoOnline();
        int gold = CSDataCenter.m_PKHallRoad.Coin_General;

        CSUIEquipInfoPanel.instance.OnSlotClick(0);
        Engine.Frames(2);
        CSUIEquipInfoPanel.instance.OnDropAccessoryGeneral();                   // the slot's remove-with-gold button
        server.Reply("EquipDetachPartsS2C", OfflineGame.Json("{ \"res\": 0, \"coin\": 10, \"detach_parts_times\": 1 }"));

        Assert.Equal(glove.m_id, server.Sent("EquipDetachPartsC2S")[CSSharedData.ID]);
        Assert.Equal(string.Empty, glove.Slot[0]);
        Assert.Equal(gold - 10, CSDataCenter.m_PKHallRoad.Coin_General);
    }

    // The equipment screen, as the lobby's hall button opens it, and the info screen of its first owned or unowned glove (the offline player owns all gear but 0103052).
    static CSDatabase.InventoryInfo EquipInfo(bool owned)
    {
        OfflineGame.Login();
        Engine.Click(CSInterfaceLobby.s_instance, "HALLROAD/Button");
        Engine.Frames(30);
        CSUIBoxingHallMenu.instance.OnEquipmentClick();
        Engine.Frames(30);
        CSUICategory.instance.OnGloveClick();
        Engine.Frames(30);
        CSUIInventoryItemEquipment gear = System.Array.Find(Object.FindObjectOfType<CSUIInventory>().GetComponentsInChildren<CSUIInventoryItemEquipment>(false),
            item => ((CSDatabase.InventoryInfo)item.baseInfo).m_currentOwn == owned && CSDatabase.instance.GetFragmentInfoById(((CSDatabase.InventoryInfo)item.baseInfo).m_CombineFrom) != null);
        gear.OnHintsClick();
        Engine.Frames(30);
        return CSUIEquipInfoPanel.instance.inventoryInfo;
    }
}
