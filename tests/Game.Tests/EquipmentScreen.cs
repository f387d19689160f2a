using UnityEngine;

// The equipment screen as a user reaches it from the lobby: the lobby's hall button, the hall menu's Equipment, a
// category tab; then the list's items by their own buttons. Shared by the test files of the equipment's jobs.
internal static class EquipmentScreen
{
    internal static void Open(string tab)
    {
        Engine.Click(CSInterfaceLobby.s_instance, "HALLROAD/Button");
        Engine.Frames(30);
        Engine.Click(CSUIBoxingHallMenu.instance, "Contents/Equipment");
        Engine.Frames(30);
        Tab(tab);
    }

    internal static void Tab(string tab)
    {
        Engine.Click(CSUICategory.instance, "Contents/" + tab);
        Engine.Frames(30);
    }

    // The shown list item of that gear or skill (null: the take-off item).
    internal static CSUIInventoryItem Item(string id)
    {
        return System.Array.Find(CSUIInventory.instance.GetComponentsInChildren<CSUIInventoryItem>(false),
            item => id == null ? item.baseInfo == null : item.baseInfo != null && item.baseInfo.m_id == id);
    }

    // A click on the list item, or on the button at the path under it.
    internal static void Click(string id, string path = null)
    {
        Engine.Click(Item(id), path ?? string.Empty);
        Engine.Frames(2);
    }

    // The gear picked in the list and its change button pressed.
    internal static void Wear(string id)
    {
        Click(id);
        Click(id, "ChangePanel");
    }

    // The information screen of the gear, by its hints button.
    internal static CSUIEquipInfoPanel Info(string id)
    {
        Click(id, "Hints");
        Engine.Frames(30);
        return CSUIEquipInfoPanel.instance;
    }

    internal static void ClickOK()
    {
        Engine.Click(CSMessageChoose.s_instance, "BtnOK");
    }
}
