/*
 * Socket button that keeps the inventory item handed to Init. A click toggles the component panel
 * for that item, and the illustration panel is dropped before the component panel is brought in.
 */
using UnityEngine;
using static CSDatabase;

public class CSUIEquipSocket : MonoBehaviour 
{
	public UISprite m_frame;
	public UISprite m_border;
	public UISprite m_icon;
	public UILabel m_status;

	private InventoryInfo m_inventoryInfo;

	/// <summary>
	/// Init the specified info.
	/// </summary>
	/// <param name="info">Info.</param>
	public void Init(InventoryInfo info)
	{
		m_inventoryInfo = info;
	}

	public void OnSocketClick()
	{
		if(!CSUIEquipComponent.instance.isBring())
		{
			CSUIEquipIllustration.instance.DropPanel();
			CSUIEquipComponent.instance.BringPanel(m_inventoryInfo);
		}
		else
		{
			CSUIEquipComponent.instance.DropPanel();
		}
	}
}
