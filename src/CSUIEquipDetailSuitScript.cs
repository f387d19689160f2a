/*
 * Shows one equipment slot as a rarity sprite and an icon, and keeps an equipment record built
 * from the database. Pressing the slot shows the shared equipment-info popup for that record, and
 * releasing it or destroying the slot hides the popup.
 */
using UnityEngine;

public class CSUIEquipDetailSuitScript : MonoBehaviour
{
	public string InventoryId
	{
		get
		{
			return m_InventoryId;
		}
		set
		{
			// Setting the id rebuilds the equipment record from scratch; an id the database does
			// not know leaves a record holding only the id and hides both sprites.
			m_InventoryId = value;
			m_EquipInfo = new CSPVP_PlayerEquip();
			m_EquipInfo.m_ID = m_InventoryId;
			CSDatabase.InventoryInfo inventoryInfo = m_InventoryInfo = CSDatabase.instance.GetInventoryInfoById(m_InventoryId);
			if (inventoryInfo == null)
			{
				m_Rare.gameObject.SetActive(false);
				m_Icon.gameObject.SetActive(false);
				return;
			}
			m_EquipInfo.m_Lv = inventoryInfo.m_lv;
			// A stored level of zero or less falls back to the initial level, so m_lv 0 with
			// m_initLv 3 gives level 3.
			if (m_EquipInfo.m_Lv <= 0)
			{
				m_EquipInfo.m_Lv = inventoryInfo.m_initLv;
			}
			m_EquipInfo.m_Prop = inventoryInfo.m_prop;
			m_EquipInfo.m_PropertyValue = CSDataCenter.GetEquipmentPropertyValue(inventoryInfo.m_id, 0);
			m_EquipInfo.m_Quality = inventoryInfo.Quality;
			m_EquipInfo.m_Slot = inventoryInfo.Slot;
			m_Rare.gameObject.SetActive(true);
			m_Rare.spriteName = CSDatabase.instance.GetRareName(inventoryInfo.m_Rare);
			m_Icon.gameObject.SetActive(true);
			CSCommonFunctionScript.SetSpriteIconAuto(m_Icon, inventoryInfo.m_icon);
		}
	}

	private void OnPress(bool isPress)
	{
		if (isPress)
		{
			// The popup is placed 50 units to the right of this slot's local position.
			CSMessageEquipInfo.s_instance.OnMessageDisplay(m_EquipInfo, base.transform.localPosition + Vector3.right * 50f, false);
		}
		else
		{
			CSMessageEquipInfo.s_instance.OnMessageHide();
		}
	}

	private void OnDestroy()
	{
		// Hides the popup so it does not outlive the slot, except while the game is quitting.
		if (!CSGameApplication.isQuitting)
		{
			CSMessageEquipInfo.s_instance.OnMessageHide();
		}
	}

	protected string m_InventoryId = string.Empty;

	public UISprite m_Rare;

	public UISprite m_Frame;

	public UISprite m_Icon;

	private CSPVP_PlayerEquip m_EquipInfo;

	private CSDatabase.InventoryInfo m_InventoryInfo;
}
