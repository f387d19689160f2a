/*
 * Each theory row opens one screen from the lobby: Open walks the same clicks a user would, with
 * EquipInfo and EquipDetail built on top of the screens before them. Expected reads, from the
 * player's data, a value that screen must show, and Shown reads the label where the screen
 * displays it. While the screen opens, anything written to standard error fails the test, and the
 * shown text must contain the expected value.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ScreenTests2
{
    // Each screen opened from the lobby as its button opens it: it shows the player's data and nothing throws.
    [Theory]
    [InlineData("Equipment")]
    [InlineData("EquipInfo")]
    [InlineData("EquipDetail")]
    [InlineData("Training")]
    [InlineData("Character")]
    [InlineData("Item")]
    [InlineData("Setting")]
    [InlineData("PVP")]
    [InlineData("Rank")]
    public void ScreenOpensFromTheLobbyWithItsData(string screen)
    {
        OfflineGame.Login();
        Engine.Frames(30);
        Assert.NotNull(CSInterfaceLobby.s_instance);
        StringWriter errors = new StringWriter();
        TextWriter console = System.Console.Error;
        // Standard error is swapped for a StringWriter only while the screen opens, and the
        // finally block puts it back even if Open throws.
        System.Console.SetError(errors);
        try
        {
            Open(screen);
            Engine.Frames(30);
        }
        finally
        {
            System.Console.SetError(console);
        }
        // The captured text doubles as the failure message, so any error output shows up in the
        // test report.
        Assert.True(errors.ToString() == "", errors.ToString());
        string expected = Expected(screen);
        // This guard matters because every string contains the empty string, so an empty expected
        // value would let Contains pass for any screen.
        Assert.False(string.IsNullOrEmpty(expected));
        // Contains is used because the Equipment case joins all shown names with ";".
        Assert.Contains(expected, Shown(screen));
    }

    // What the screen must show, from the player's data.
    static string Expected(string screen)
    {
        switch (screen)
        {
            case "Equipment":
                // The gloves slot's name is expected because Open("Equipment") opens the gloves
                // tab.
                return CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Gloves]).m_name;
            case "EquipInfo":
                // This is the same first equipment item that Open clicks for EquipInfo.
                return Object.FindObjectOfType<CSUIInventory>().GetComponentInChildren<CSUIInventoryItemEquipment>().baseInfo.m_name;
            case "EquipDetail":
                return CSUIEquipInfoPanel.instance.inventoryInfo.m_description;
            case "Training":
                // The expected text includes the colour markup that the training label wraps
                // around the point count.
                return "[39FFFF]" + CSDataCenter.m_PKHallRoad.PT_Amount + "[-]";
            case "Character":
                return CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKHallRoad.Last_Use).m_name;
            case "Item":
                // The first list entry's name is looked up by its ID in the item table.
                return CSDatabase.instance.GetItemInfoById(Object.FindObjectOfType<CSUIItemList>().GetComponentInChildren<CSUIItemListEntry>().itemInfo.m_id).m_name;
            case "Setting":
                return CSDataCenter.m_PKHallRoad.Name;
            case "PVP":
                return CSDataCenter.m_PKHallRoad.Coin_PVP.ToString();
            case "Rank":
                return CSInterfaceRank.s_instance.m_NowRankInfo.m_RankName;
            default:
                return CSDatabase.instance.GetRoleInfoById("1100001").m_name;
        }
    }

    static string Shown(string screen)
    {
        switch (screen)
        {
            case "Equipment":
                string names = "";
                foreach (CSUIInventoryItemEquipment item in Object.FindObjectOfType<CSUIInventory>().GetComponentsInChildren<CSUIInventoryItemEquipment>(false))
                {
                    names += item.transform.Find("Name").GetComponent<UILabel>().text + ";";
                }
                return names;
            case "EquipInfo":
                return Label<CSUIEquipInfoPanel>("Contents/Name");
            case "EquipDetail":
                return Label<CSUIEquipDetailPanel>("Contents/Scroll/Introduction");
            case "Training":
                return Label<CSUITrainingContents>("Contents/SkillPoints");
            case "Character":
                return Label<CSUISelectCharacter>("CharacterName");
            case "Item":
                return Label<CSUISellItemPanel>("Contents/Name");
            case "Setting":
                return Label<CSInterfaceSetting>("Panel/HallRoadName");
            case "PVP":
                return Label<CSInterfacePVP>("CoinPVP");
            // The "Rank" row falls through to this default case and reads the name label of the
            // rank info.
            default:
                return Label<CSInterfaceRankInfo>("Name");
        }
    }

    static string Label<T>(string path) where T : Component
    {
        // FindObjectOfType returns one active instance, and the path is resolved relative to that
        // object's transform.
        return Object.FindObjectOfType<T>().transform.Find(path).GetComponent<UILabel>().text;
    }

    static void Open(string screen)
    {
        switch (screen)
        {
            case "Equipment":
                EquipmentScreen.Open("Gloves");
                break;
            case "EquipInfo":
                Open("Equipment");
                // The inventory built by opening Equipment supplies the first equipment item,
                // whose ID opens the info panel.
                EquipmentScreen.Info(Object.FindObjectOfType<CSUIInventory>().GetComponentInChildren<CSUIInventoryItemEquipment>().baseInfo.m_id);
                break;
            case "EquipDetail":
                Open("EquipInfo");
                Engine.Click(CSUIEquipInfoPanel.instance, "Contents/Detail");
                break;
            case "Training":
                Engine.Click(Hall(), "Contents/Training");
                break;
            case "Character":
                Engine.Click(Hall(), "Contents/Character");
                break;
            case "Item":
                Engine.Click(Hall(), "Contents/Item");
                // The item screen gets 30 frames to build before its Sell button is clicked.
                Engine.Frames(30);
                Engine.Click(CSUIItemInfo.instance, "Contents/SellAndCombine/Sell");
                break;
            case "Setting":
                Engine.Click(CSInterfaceBasicInfo.s_instance, "All/HallroaInfo/Name");
                break;
            case "PVP":
                Engine.Click(CSInterfaceLobby.s_instance, "PVP/Button");
                break;
            case "Rank":
                Engine.Click(CSInterfaceLobby.s_instance, "RANK/Button");
                break;
        }
    }

    /// <summary>
    /// This opens the boxing hall menu through the lobby's button, waits for it to build, and then
    /// returns its instance.
    /// </summary>
    static CSUIBoxingHallMenu Hall()
    {
        Engine.Click(CSInterfaceLobby.s_instance, "HALLROAD/Button");
        Engine.Frames(30);
        return CSUIBoxingHallMenu.instance;
    }
}
