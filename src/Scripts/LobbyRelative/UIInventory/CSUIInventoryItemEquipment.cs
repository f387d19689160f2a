/*
 * Drives one equipment row in the inventory. Init stores the item record and calls Refresh, which
 * paints the icon, rarity frame, stars, level requirement, equipped highlight, hint marker and
 * buff-slot count from the shared role data in CSDataCenter.m_PKRoleInfo. CanSelect previews the
 * item on a test body and decides whether the change button is usable, Select writes the item into
 * the role's equipment slot and rebuilds the character, and Unselect hides the row's panels. Slot
 * indices used throughout are Hair 0, Bikini 1, Gloves 2, Waist 3, Shoes 4 and Accessory 5.
 */
using UnityEngine;

public class CSUIInventoryItemEquipment : CSUIInventoryItem
{
    [SerializeField]
    protected CSItemObject m_ItemObject = null;

    [SerializeField]
    protected CSButtonSoftScript m_SoftScript = null;

    [SerializeField]
    protected UISprite m_SoftIcon = null;
    public GameObject m_Selected;
    public GameObject m_ChangePanel;
    public UISprite m_ChangeButtonBG;
    public UILabel m_ChangeText; 
    /// <summary>
    /// Stays true until the first Refresh finishes, so PromptIcon never starts the hint animation
    /// on the Refresh made by Init; later refreshes may start it.
    /// </summary>
    private bool m_IsFirstTimeEnter = true;
	//更換裝備
	public override bool Init(CSUICategory.CategoryType type, CSDatabase.BaseInfo info)
	{
		if (m_Selected != null)
			m_Selected.SetActive ( false );
        if (m_ChangePanel != null)
            m_ChangePanel.SetActive(false);
        if (m_plugBuff != null)
            m_plugBuff.gameObject.SetActive(false);

		m_categoryType = type;
		m_baseInfo = info;
		m_level.color = Color.white;
		
		// Refresh must run before the return below, because it is what turns m_equiped on or off
		// by comparing the role's slot with this item's id.
		Refresh();


		return m_equiped.activeSelf;
	}

	public override void Refresh()
	{
        CSDatabase.InventoryInfo inventoryInfo = m_baseInfo as CSDatabase.InventoryInfo;
		//icon
        m_ItemObject.SetData(inventoryInfo.m_id, 0, null, null, false, false, true);
        m_name.text = inventoryInfo.m_name;
		string iconstr = inventoryInfo.m_icon; 
		
        CSCommonFunctionScript.SetSpriteIconAuto(m_icon, iconstr);

        // The fragment record named by m_CombineFrom decides how many star sprites are visible;
        // with no fragment record every star is hidden.
        CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(inventoryInfo.m_CombineFrom);
        m_ItemObject.SetItemAmountText(fragmentInfo);
        if (fragmentInfo != null)
        {
            for (int i = 0; i < m_stars.Length; ++i)
            {
                m_stars[i].spriteName = "star_icon_em";
                if (i < fragmentInfo.m_starMaxLv)
                {
                    m_stars[i].gameObject.SetActive(true);
                }
                else
                {
                    m_stars[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_stars.Length; ++i)
            {
                m_stars[i].gameObject.SetActive(false);
            }
        }

		// Owned items use their quality for the frame and their level for filled stars; unowned
		// ones get a black icon, quality 0 and the initial level.
		int iLevel;
		int iStar;
        if (inventoryInfo.m_currentOwn)
        {
            m_icon.color = Color.white;
            iLevel = inventoryInfo.Quality;
            iStar = inventoryInfo.m_lv;
        }
        else
        {
            m_icon.color = Color.black;
            iLevel = 0;
            iStar = inventoryInfo.m_initLv;
        }
        m_border.spriteName = CSDatabase.instance.GetFrameName(iLevel, inventoryInfo);

        if (m_frame != null)
        {
            m_frame.spriteName = CSDatabase.instance.GetFrameName(iLevel, inventoryInfo);
        }

		// Fills stars left to right: with iStar 3 and five visible stars, stars 0 to 2 get the
		// filled sprite and 3 to 4 the empty one. This loop only swaps sprites; visibility was set
		// above.
		for (int i = 0; i < m_stars.Length ; i ++ )
		{
			if ( i < iStar )
			{
                m_stars[i].spriteName = "star_icon02";
			}
			else
			{
                m_stars[i].spriteName = "star_icon_em";
			}
		}

		// The requirement colour depends on whether the role's level reaches m_equippedLevel. The
		// format writes colour first, then the localized label, then the level number.
		string colorString = CSDataCenter.m_PKRoleInfo.LV >= inventoryInfo.m_equippedLevel ? CSColor.GetBBCode(200, 60, 0) : CSColor.GetBBCode(255, 60, 153);
		string levelInfo = Localization.Get("Boxer LV Req:");
		m_level.text = string.Format("{1}{2}{0}", inventoryInfo.m_equippedLevel, colorString, levelInfo);

		// Maps the list category to the role's slot index; a category not listed leaves 0, the
		// Hair slot.
		int iPutOnType = 0;
		switch (m_categoryType)
		{
		case CSUICategory.CategoryType.Hair:	iPutOnType = 0; break;
		case CSUICategory.CategoryType.Bikini:	iPutOnType = 1; break;
		case CSUICategory.CategoryType.Gloves:	iPutOnType = 2;	break;
		case CSUICategory.CategoryType.Shoes:	iPutOnType = 4;	break;
		case CSUICategory.CategoryType.Waist:	iPutOnType = 3;	break;
		case CSUICategory.CategoryType.Accessory:	iPutOnType = 5;	break;
		}

		//設定背景是否為裝備
		if (string.IsNullOrEmpty (CSDataCenter.m_PKRoleInfo.EquipIn [iPutOnType]) || !CSDataCenter.m_PKRoleInfo.EquipIn [iPutOnType].Equals (inventoryInfo.m_id)) {
			// Not equipped when the slot is empty or holds a different id: plain bar and no
			// equipped badge. Otherwise the yellow bar and badge are shown.
			m_background.color = Color.white;
			m_background.spriteName = "act_bar";

			if (m_equiped != null) {
				m_equiped.SetActive (false);
			}
		} else {
			m_background.color = Color.white;
			m_background.spriteName = "act_bar_y";

			if (m_equiped != null) {
				m_equiped.SetActive (true);
			}
		}
        //提示可強化、突破、合成
        PromptIcon(CheckPromptIcon(inventoryInfo));
        // Cleared only after PromptIcon has read it.
        m_IsFirstTimeEnter = false;

        SetPlugBuffCount();
	}

    /// <summary>
    /// Returns true when any of three upgrades applies, checked in order: a quality break-through
    /// that is possible and not already at max, a star-up, or combining from a blueprint. The
    /// star-up branch also hides m_CanCombineOrUpgrade when the row is not equipped.
    /// </summary>
    private bool CheckPromptIcon(CSDatabase.InventoryInfo inventoryInfo)
    {
        //是否能突破
        bool cQualityUp = CSDatabase.instance.CheckQualityUp(inventoryInfo);
        if (cQualityUp)
        {
            //沒到最高
            cQualityUp = !CSDatabase.instance.CheckQualityIsMax(inventoryInfo);
        }
        if (cQualityUp == true)
        {
            return true;
        }

        //是否能升星
        if (CSDatabase.instance.CheckStarUp(inventoryInfo))
        {
            if (!m_equiped.activeSelf && m_CanCombineOrUpgrade != null)
            {
                m_CanCombineOrUpgrade.SetActive(false);
            }
            return true;
        }

        //可以拼裝
        if (CSDatabase.instance.CheckCombineBlueprintEquip(inventoryInfo) == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// With a hint, sets the exclamation sprite and starts the soft animation only after the first
    /// Refresh; without one, restores the index sprite and stops and disables the animation. Does
    /// nothing if no CSButtonSoftScript is wired.
    /// </summary>
    private void PromptIcon(bool enable)
    {
        if(m_SoftScript == null)
        {
            return;
        }

        if(enable)
        {
            if (m_SoftIcon != null)
            {
                m_SoftIcon.spriteName = "Exclmark";
            }

            if (m_IsFirstTimeEnter == false)
            {
                m_SoftScript.enabled = true;
                m_SoftScript.SoftStart();
            }
        }
        else
        {
            if (m_SoftIcon != null)
            {
                m_SoftIcon.spriteName = "index_icon";
            }

            m_SoftScript.enabled = false;
            m_SoftScript.StopSoft();
        }
    }

    //試著裝上物品看看
    private void TestShow()
    {
        // Builds a separate role packet from the current body and all six equipped slots, then
        // overwrites the slot matching this item's type, so the preview shows the outfit with only
        // this piece changed and the shared role data is left as is.
        PacketRoleInfo info = new PacketRoleInfo();
        info.BodyFaceId = CSDataCenter.m_PKRoleInfo.BodyFaceId;
        info.BodySkinId = CSDataCenter.m_PKRoleInfo.BodySkinId;
        info.BodyBreastId = CSDataCenter.m_PKRoleInfo.BodyBreastId;
        info.SetEquipIn(1, CSDataCenter.m_PKRoleInfo.EquipIn[1]);
        info.SetEquipIn(2, CSDataCenter.m_PKRoleInfo.EquipIn[2]);
        info.SetEquipIn(0, CSDataCenter.m_PKRoleInfo.EquipIn[0]);
        info.SetEquipIn(4, CSDataCenter.m_PKRoleInfo.EquipIn[4]);
        info.SetEquipIn(3, CSDataCenter.m_PKRoleInfo.EquipIn[3]);
        info.SetEquipIn(5, CSDataCenter.m_PKRoleInfo.EquipIn[5]);

        CSDatabase.InventoryInfo inventoryInfo = m_baseInfo as CSDatabase.InventoryInfo;
        switch (inventoryInfo.m_type)
        {
            case CSDatabase.InventoryType.Bikini:
                info.SetEquipIn(1, inventoryInfo.m_id);
                break;

            case CSDatabase.InventoryType.Gloves:
                info.SetEquipIn(2, inventoryInfo.m_id);
                break;

            case CSDatabase.InventoryType.Hair:
                info.SetEquipIn(0, inventoryInfo.m_id);
                break;

            case CSDatabase.InventoryType.Shoes:
                info.SetEquipIn(4, inventoryInfo.m_id);
                break;

            case CSDatabase.InventoryType.Waist:
                info.SetEquipIn(3, inventoryInfo.m_id);
                break;

            case CSDatabase.InventoryType.Accessory:
                info.SetEquipIn(5, inventoryInfo.m_id);
                break;
        }

        CSCharManager.instance.CreatePlayerTestShowBody(info);
    }

	/// <summary>
	/// Calls TestShow first, so every query previews the item even when the answer is false.
	/// Unowned items hide the change panel; owned ones show it with the yellow button and return
	/// false when the role's level is below m_equippedLevel, otherwise with the red button and
	/// true.
	/// </summary>
	public override bool CanSelect()
	{
		//詢問此物件可不可以選
		CSDatabase.InventoryInfo inventoryInfo = m_baseInfo as CSDatabase.InventoryInfo;

        TestShow();

        if (!inventoryInfo.m_currentOwn)
        {
            m_ChangePanel.SetActive(false);
            return false;
        }

        m_ChangeText.text = Localization.Get("ChangeEquip"); 
        if (inventoryInfo.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV)
        {
            m_ChangePanel.SetActive(true);
            m_ChangeButtonBG.spriteName = "pillbutton_yellow";
            return false;
        }
        else
        {
            m_ChangePanel.SetActive(true);
            m_ChangeButtonBG.spriteName = "pillbutton_red";
            return true;
        }
	}

	/// <summary>
	/// Writes the item id into the shared role data for its type's slot (other types change no
	/// slot), then rebuilds the character. The row is marked equipped only inside the callback,
	/// together with refreshing the attribute and equipped panels.
	/// </summary>
	public override void Select()
	{
		//這個物件被選到了

        CSDatabase.InventoryInfo inventoryInfo = m_baseInfo as CSDatabase.InventoryInfo;
		//裝上去了，存起來
        switch (inventoryInfo.m_type)
        {
            case CSDatabase.InventoryType.Bikini:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(1, inventoryInfo.m_id);
                break;

            case CSDatabase.InventoryType.Gloves:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(2, inventoryInfo.m_id);
                break;

            case CSDatabase.InventoryType.Hair:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(0, inventoryInfo.m_id);
                break;

            case CSDatabase.InventoryType.Shoes:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(4, inventoryInfo.m_id);
                break;

            case CSDatabase.InventoryType.Waist:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(3, inventoryInfo.m_id);
                break;
            case CSDatabase.InventoryType.Accessory:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(5, inventoryInfo.m_id);
                break;
        }

		//更換角色裝備
		CSCharManager.instance.CreatePlayerBody (CSDataCenter.m_PKRoleInfo,()=>{
			//刷新人物屬性表Icon
			CSUIRoleAttribute.instance.RefreshInfo ();

			//刷新人物裝備選單
			CSUIRoleEquiped.instance.RefreshInfo ();

			
			
			m_background.color = Color.white;
			m_background.spriteName = "act_bar_y";
			
			if ( m_equiped != null )
			{
				m_equiped.SetActive ( true );
                // Runs after m_equiped is turned on, so the buff count is hidden again.
                SetPlugBuffCount();
			}
		} );
	}

	public override void Unselect()
	{
		//已附著的物品，此項被取消選擇狀態
		if ( m_Selected != null )
			m_Selected.SetActive ( false );
        if (m_ChangePanel != null)
            m_ChangePanel.SetActive(false);

        //顯示提示icon
        if(m_CanCombineOrUpgrade == null)
        {
            return;
        }
        CSDatabase.InventoryInfo inventoryInfo = m_baseInfo as CSDatabase.InventoryInfo;
        if (m_baseInfo == null)
        {
            return;
        }
        if (inventoryInfo.m_lv < CSGlobalScript.s_MaxStarCount)
        {
            CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(inventoryInfo.m_CombineFrom);
            if (fragmentInfo == null)
            {
                return;
            }
            // Picks the fragment requirement for the next step: an owned item at m_lv 2 uses
            // m_condition[2], an unowned one m_condition[0]. The marker is hidden only when Amount
            // is strictly greater, so an Amount equal to the requirement leaves it as it was.
            int conditon = 1;
            if (inventoryInfo.m_currentOwn)
            {
                int currentLev = inventoryInfo.m_lv;
                if (currentLev >= CSGlobalScript.s_MaxStarCount)
                {
                    currentLev = CSGlobalScript.s_MaxStarCount - 1;
                }
                conditon = fragmentInfo.m_condition[currentLev];
            }
            else
            {
                conditon = fragmentInfo.m_condition[0];
            }
            if (fragmentInfo.Amount > conditon)
            {
                m_CanCombineOrUpgrade.SetActive(false);
            }
        }
        else
        {
            // Items at s_MaxStarCount or above always have the marker hidden here.
            m_CanCombineOrUpgrade.SetActive(false);
        }
	}
    /// <summary>
    /// Refuses with a message when the item is not owned or the role's level is below
    /// m_equippedLevel; otherwise hands this row to CSUIInventory.ChangeEquipItem, then advances
    /// and ends the tutorial step.
    /// </summary>
    public void OnChangeEquipClick()
    {
        CSDatabase.InventoryInfo inventoryInfo = m_baseInfo as CSDatabase.InventoryInfo;
        if (!inventoryInfo.m_currentOwn)
        {
            string msg = Localization.Get("EquipNotOwner");
            string ret = string.Format("[FF5699]{0}\n[FFFFFF]{1}", inventoryInfo.m_name, msg);
            CSMessageClick.s_instance.OnMessageDisplay(ret, null, true, int.MaxValue);
            return;
        }
        if (inventoryInfo.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV)
        {
            string msg = Localization.Get("EquipNotEnoughLv");
            string ret = string.Format("{1}\n[FF5699]{0}", inventoryInfo.m_name, msg);
            CSMessageClick.s_instance.OnMessageDisplay(ret, null, true, int.MaxValue);
            return;
        }
        CSUIInventory.instance.ChangeEquipItem(this);

        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);
        CSTutorialManager.Instance.TutorialEnd(false);
    }

    /// <summary>
    /// Selects the row through CSUIInventory.ChangeSelectedItem, hides the change panel when the
    /// row is already equipped, and shows the selection marker.
    /// </summary>
    public void OnItemClick()
    {
        CSUIInventory.instance.ChangeSelectedItem(this);
        if (m_equiped.activeSelf)
        {
            m_ChangePanel.SetActive(false);
        }
        m_Selected.SetActive(true);
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);
    }

    public void OnHintsClick()
    {
        CSTutorialManager.Instance.Click(float.MaxValue);
		CSUIEquipInfoPanel.Show ( m_baseInfo as CSDatabase.InventoryInfo );
    }

    /// <summary>
    /// Shows "+N" for N buff slots only on rows that have at least one slot and are not equipped;
    /// two slots on an unequipped row gives "+2". The text is written even when the label is
    /// hidden.
    /// </summary>
    private void SetPlugBuffCount()
    {
        if (m_plugBuff != null)
        {
            CSDatabase.InventoryInfo inventoryInfo = m_baseInfo as CSDatabase.InventoryInfo;
            if (inventoryInfo != null)
            {
                bool b = (inventoryInfo.m_BuffSlot.Count > 0 && m_equiped.activeSelf == false);
                m_plugBuff.gameObject.SetActive(b);
                m_plugBuff.text = "+" + inventoryInfo.m_BuffSlot.Count.ToString();
            }
        }
    }
}
