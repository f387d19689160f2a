/*
 * Special entry that removes the worn piece instead of equipping one. It clears only the Waist and
 * Accessory slots (indices 3 and 5) in the role data and rebuilds the character; in other
 * categories Select changes no slot but still refreshes the attribute and equipped panels.
 */
using UnityEngine;

public class CSUIInventoryItemTakeOff : CSUIInventoryItem
{
    /// <summary>
    /// Shows the localized empty icon for Waist and Accessory when no record is given and a blank
    /// icon for other categories; it stores no record and always reports not equipped.
    /// </summary>
    public override bool Init(CSUICategory.CategoryType categoryType, CSDatabase.BaseInfo info)
    {
        m_categoryType = categoryType;
        switch (m_categoryType)
        {
	        case CSUICategory.CategoryType.Waist:
                if (info == null)
                {
                    m_icon.spriteName = Localization.Get("EquipEmptyIconName");
                }
                break;
            case CSUICategory.CategoryType.Accessory:
                if (info == null)
                {
                    m_icon.spriteName = Localization.Get("EquipEmptyIconName");
                }
                break;
            default:
                m_icon.spriteName = string.Empty;
                break;
        }


        m_border.color = Color.white;
        m_frame.color = Color.white;
        return false;
    }

    public override bool CanSelect()
    {
        return true;
    }

    public override void Select()
    {
        CSCharManager.instance.m_Player.GetComponent<CSPartAvatarChar>();
        switch (m_categoryType)
        {
            case CSUICategory.CategoryType.Waist:
               CSDataCenter.m_PKRoleInfo.SetEquipIn(3,string.Empty);
                CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo,null);
                break;
            case CSUICategory.CategoryType.Accessory:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(5, string.Empty);
                CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, null);
                break;
        }
        CSUIRoleAttribute.instance.RefreshInfo();
        CSUIRoleEquiped.instance.RefreshInfo();
    }

    public override void Unselect()
    {
    }
    public override void ShowAlreadySelected()
    {
        //不顯示已裝備訊息
    }
    /// <summary>
    /// Goes through the same CSUIInventory.ChangeEquipItem path as the equipment and skill rows.
    /// </summary>
    public void OnItemClick()
    {
        CSUIInventory.instance.ChangeEquipItem(this);
    }
}
