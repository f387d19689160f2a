/*
 * Summary panel for one inventory item. It shows the item's icon and name, hands the item to each
 * socket, and offers use and attribute actions. BringPanel refreshes the content on every call but
 * plays the fade-and-scale entrance only when the object is inactive. DropPanel first drops the
 * illustration and component panels, then fades and shrinks, and deactivates the object when the
 * scale tween completes. Closing goes through CSUIEquipTest.DropPanel, which in turn drops this
 * panel.
 */
using UnityEngine;
using static CSDatabase;
using Holoville.HOTween;

public class CSUIEquipSummary : MonoBehaviour {

	public UIPanel m_panel;

	public UIButton m_attribButton;
	public UIButton m_upgradeStarButton;
	public UIButton m_upgradeLevelButton;
	public UIButton m_useButton;
	public UIButton m_fragmentSourceButton;

	public UILabel m_name;
	public UILabel m_addition;
	public UILabel m_equiped;

	public UISprite m_icon;
	public UISprite m_iconFrame;
	public UISprite m_iconBorder;
	public UISprite m_fragmentProgress;
	public UILabel m_fragmentAmount;

	public UISprite[] m_stars;
	public CSUIEquipSocket[] m_sockets;

	/// <summary>
	/// Item from the last Refresh with a non-null value. OnUseClick and OnAttribClick act on it.
	/// </summary>
	private InventoryInfo m_inventoryInfo;

	public static CSUIEquipSummary instance { get; private set; }

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}
	
	void Start () 
	{
		if(CSCharManager.instance != null)
		{

		}
	}

	private void Refresh(InventoryInfo info)
	{
        // A null info leaves the previous item and its display unchanged.
        if (info != null)
        {
            m_inventoryInfo = info;
            CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_inventoryInfo.m_icon);
            m_name.text = m_inventoryInfo.m_name;

            for (int i = 0; i < m_sockets.Length; i++)
            {
                m_sockets[i].Init(m_inventoryInfo);
            }
        }
	}

	/// <summary>
	/// Ises the bring.
	/// </summary>
	/// <returns><c>true</c>, if bring was ised, <c>false</c> otherwise.</returns>
	public bool isBring()
	{
		// The open state is the object's active flag, so during the closing tween it still reads
		// true until OnComplete deactivates the object.
		return gameObject.activeSelf;
	}
	
	/// <summary>
	/// Brings the panel.
	/// </summary>
	public void BringPanel(InventoryInfo info)
	{	
		// Content is refreshed even when the panel is already open, so a second call switches
		// items without replaying the entrance.
		Refresh(info);

		if(!isBring())
		{
			gameObject.SetActive(true);

			// Alpha and scale are reset before tweening, so each entrance starts from invisible
			// and tiny.
			m_panel.alpha = 0;
			HOTween.To(m_panel,0.5f, new TweenParms().Prop("alpha",1).Ease(EaseType.Linear).AutoKill(true));

			transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack).AutoKill(true)); 
		}
	}
	
	/// <summary>
	/// Drops the panel.
	/// </summary>
	public void DropPanel()
	{
		if(isBring())
		{	

			CSUIEquipIllustration.instance.DropPanel();
			CSUIEquipComponent.instance.DropPanel();
			
			HOTween.To(m_panel,0.5f, new TweenParms().Prop("alpha",0).Ease(EaseType.Linear).AutoKill(true));
			HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f)).Ease(EaseType.EaseInOutBack).OnComplete(()=>
			                                                                                                                                                    {
				gameObject.SetActive(false);
			}).AutoKill(true));
		}
	}

	/// <summary>
	/// Raises the close click event.
	/// </summary>
	public void OnCloseClick()
	{
		CSUIEquipTest.instance.DropPanel();
	}

    /// <summary>
    /// Raises the use click event.
    /// </summary>
    public void OnUseClick()
    {
        // Maps the item type to its equip slot and stores the item id there. Any other type stores
        // nothing, but the body is still rebuilt below.
        switch (m_inventoryInfo.m_type)
        {
            case InventoryType.Bikini:
                CSDataCenter.m_PKRoleInfo.SetEquipIn((int)EquipOrder.Bikini, m_inventoryInfo.m_id);
                break;
            case InventoryType.Gloves:
                CSDataCenter.m_PKRoleInfo.SetEquipIn((int)EquipOrder.Gloves, m_inventoryInfo.m_id);
                break;
            case InventoryType.Hair:
                CSDataCenter.m_PKRoleInfo.SetEquipIn((int)EquipOrder.Hair, m_inventoryInfo.m_id);
                break;
            case InventoryType.Shoes:
                CSDataCenter.m_PKRoleInfo.SetEquipIn((int)EquipOrder.Shoes, m_inventoryInfo.m_id);
                break;
            case InventoryType.Waist:
                CSDataCenter.m_PKRoleInfo.SetEquipIn((int)EquipOrder.Waist, m_inventoryInfo.m_id);
                break;
            case InventoryType.Accessory:
                CSDataCenter.m_PKRoleInfo.SetEquipIn((int)EquipOrder.Accessory, m_inventoryInfo.m_id);
                break;
        }

        // Rebuilds the player model from the updated role info. The role info refresh and the
        // closing of the whole test panel happen in the callback.
        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, () =>
            {
                CSUIRoleInfo.instance.RefreshInfo();
                CSUIEquipTest.instance.DropPanel();
            });
    }

	/// <summary>
	/// Raises the attrib click event.
	/// </summary>
	public void OnAttribClick()
	{
		// Toggles the illustration panel. The component panel is dropped first, so only one of the
		// two is brought.
		if(!CSUIEquipIllustration.instance.isBring())
		{
			CSUIEquipComponent.instance.DropPanel();
			CSUIEquipIllustration.instance.BringPanel(m_inventoryInfo);
		}
		else
		{
			CSUIEquipIllustration.instance.DropPanel();
		}
	}

	/// <summary>
	/// Raises the upgrade star click event.
	/// </summary>
	public void OnUpgradeStarClick()
	{

	}

	/// <summary>
	/// Raises the upgrade level click event.
	/// </summary>
	public void OnUpgradeLevelClick()
	{

	}

	/// <summary>
	/// Raises the fragment source click event.
	/// </summary>
	public void OnFragmentSourceClick()
	{

	}
}
