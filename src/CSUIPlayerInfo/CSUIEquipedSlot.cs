/*
 * Slot in the player info view for one equipped item. The serialized m_index decides which slot it
 * shows and which category tab it opens. In Refresh, the two active skill slots read Nirvana_Use
 * at index 0 or 1, the passive slot reads PassiveSkill, and every other slot reads EquipIn at the
 * slot's index. Each branch shows the item or skill it finds with matching frames, or else falls
 * back to an empty or default look. OnSlotClick opens CSUIEquipmentPanel on the matching category.
 */
using UnityEngine;
using static CSDatabase;

public class CSUIEquipedSlot : MonoBehaviour {
	[SerializeField]
	private UISprite m_icon;
	[SerializeField]
	private UISprite m_border;
	[SerializeField]
	private UISprite m_frame;
	[SerializeField]
	private UISprite[] m_stars;
	[SerializeField]
	private CSDatabase.EquipOrder m_index;

	[SerializeField]
	private GameObject m_MonthLockIcon;
	[SerializeField]
	private GameObject m_MonthInfo;
	[SerializeField]
	private GameObject m_LevelLock ;
	[SerializeField]
	private  UILabel m_MonthInfoText ;
	[SerializeField]
	private UISprite m_Rare ;
	[SerializeField]
	private UILabel  m_PlugBuff;

	/// <summary>
	/// Both overlays start hidden. The month text is filled once here, not in Refresh.
	/// </summary>
	void Awake()
	{
		if(m_MonthInfo!=null)
		m_MonthInfo.SetActive(false);
		if(m_LevelLock != null)
		m_LevelLock.SetActive(false);

		if(m_MonthInfoText != null)
		{
			m_MonthInfoText.text = CSDatabase.instance.GetLockSkillInfo();
		}
	}
	/// <summary>
	/// Press callback: the month info shows while pressed and hides on release, but only while the
	/// month-lock icon is active.
	/// </summary>
	void OnPress(bool isPress)
	{
		if(m_MonthLockIcon!=null && m_MonthLockIcon.activeSelf && m_MonthInfo!=null)
		{
			m_MonthInfo.SetActive(isPress);
		}
	}
	public void Refresh ()
	{
		//当装备是技能的时候要注意一下，VIP技能状态
        //更新也是要刷新状态
		if(m_index == EquipOrder.Skill || m_index == EquipOrder.Skill2)
		{
			// Skill reads Nirvana_Use[0] and Skill2 reads Nirvana_Use[1].
			int index = 0;
			if(m_index==EquipOrder.Skill2)
				index = 1;
            // The level lock is shown when GetLockResult reports the TrainSkill lock. The
            // month-lock check below can hide it again.
            if (CSDatabase.instance.GetLockResult(LockType.TrainSkill, false) && m_LevelLock != null)
            {
                m_LevelLock.SetActive(true);
            }
			
			if(m_MonthLockIcon!=null)
			{
                // The month lock applies when the VIP skill amount is 1 or less, so 1 locks and 2
                // unlocks. When it applies, it hides the level lock.
                bool isLockState = CSDataCenter.s_instance.m_VIP.m_SkillAmount <= 1;
                m_MonthLockIcon.SetActive(isLockState);
                if (isLockState && m_LevelLock != null)
                    m_LevelLock.SetActive(false);
			}


			// An empty id and a null lookup both fall through to the empty look below.
			if(CSDataCenter.m_PKRoleInfo!=null && !string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[index]))
			{
				SkillInfo info = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.Nirvana_Use[index]);
				if(info!=null)
				{
					m_icon.spriteName = info.m_icon;

					if(m_border!=null)
					{
						m_border.spriteName = CSDatabase.instance.GetFrameName(3); 
					}
					if(m_frame!=null)
					{
						m_frame.spriteName = "BG_blue"; 
					}
					return;
				}         
			}
			
			//当不存在的时候
			m_icon.spriteName = string.Empty;
			
			// Empty look: no icon, frame name 1, and the rarity and buff labels hidden.
			if(m_border!=null)
			{
				m_border.spriteName = CSDatabase.instance.GetFrameName(1); 
			}
			if(m_frame!=null)
			{
				m_frame.spriteName = "BG_witer"; 
			}
			if(m_Rare != null)
			{
				m_Rare.gameObject.SetActive(false);
			}
			if(m_PlugBuff != null)
			{
				m_PlugBuff.gameObject.SetActive(false);
			}
			
			return; 
		}
		else if(m_index == EquipOrder.PassiveSkill)
		{
			if(CSDataCenter.m_PKRoleInfo!=null)
			{
				// The passive slot has no lock handling and uses the single PassiveSkill id.
				SkillInfo info = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
				if(info!=null)
				{
					m_icon.spriteName = info.m_icon;
					
					if(m_border!=null)
					{
						m_border.spriteName = CSDatabase.instance.GetFrameName(3); 
					}
					if(m_frame!=null)
					{
						m_frame.spriteName = "BG_blue"; 
					}
					return;
				}
			}
			
			//当不存在的时候
			m_icon.spriteName = string.Empty;
			
			if(m_border!=null)
			{
				m_border.spriteName = CSDatabase.instance.GetFrameName(1); 
			}
			if(m_frame!=null)
			{
				m_frame.spriteName = "BG_witer"; 
			}
			if(m_Rare != null)
			{
				m_Rare.gameObject.SetActive(false);
			}
			if(m_PlugBuff != null)
			{
				m_PlugBuff.gameObject.SetActive(false);
			}
			
			
			return; 
			
		}
		
		// Equipment slots keep their previous display when there is no role info.
		if(CSDataCenter.m_PKRoleInfo==null)
			return; 
		
		// m_index also serves as the index into EquipIn, so each enum value must match its
		// position in EquipIn.
		InventoryInfo info2 = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[(int)m_index]);
		if(info2!=null)
		{	
			// Rarity and icon are set for any item that is found. Quality frames, stars and the
			// buff label are set only for owned items.
			m_icon.color = Color.white;
			if(m_Rare != null)
			{
				m_Rare.gameObject.SetActive(true);
				m_Rare.spriteName = CSDatabase.instance.GetRareName(info2.m_Rare); 
			}
			CSCommonFunctionScript.SetSpriteIconAuto(m_icon, info2.m_icon);
			
			if(info2.m_currentOwn)
			{
				m_border.spriteName = CSDatabase.instance.GetFrameName(info2.Quality, info2); 
				m_frame.spriteName = CSDatabase.instance.GetFrameName(info2.Quality, info2); 
				
				// Shows one star per level. With m_lv 2 and five stars, stars 0 and 1 show and
				// stars 2 to 4 hide.
				for(int i=0; i<m_stars.Length; i++)
				{
					m_stars[i].gameObject.SetActive(info2.m_lv>i);
				}
				if(m_PlugBuff != null)
				{
					// Shows the buff slot count, for example "+2", and is hidden when the count is
					// zero.
					m_PlugBuff.gameObject.SetActive(info2.m_BuffSlot.Count>0);
					m_PlugBuff.text = "+"+info2.m_BuffSlot.Count.ToString();
				}
				return;
			}
		}
		
		// Reached when the item is not found or not owned: the slot's default icon in black, frame
		// 0, and the stars, rarity and buff hidden.
		CSCommonFunctionScript.SetSpriteIconAuto(m_icon, CSDatabase.instance.GetDefaultIconByEquipOrder(m_index) );
		m_icon.color = Color.black;
		
		m_border.spriteName = CSDatabase.instance.GetFrameName(0); 
		m_frame.spriteName = CSDatabase.instance.GetFrameName(0); 
		
		for(int i=0; i<m_stars.Length; i++)
		{
			m_stars[i].gameObject.SetActive(false);
		}
		if(m_Rare != null)
		{
			m_Rare.gameObject.SetActive(false);
		}
		if(m_PlugBuff != null)
		{
			m_PlugBuff.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Raises the slot click event.
	/// </summary>
	public void OnSlotClick()
	{
		if(m_index == EquipOrder.Skill)
		{
			// A skill slot opens only when the month lock is not showing and the TrainSkill lock
			// check returns false.
			if(m_MonthLockIcon==null || !m_MonthLockIcon.activeSelf)
			{
				if(!CSDatabase.instance.GetLockResult(LockType.TrainSkill, true))
				{		
					// A tutorial click is reported before opening for the skill and hair slots
					// only.
					CSTutorialManager.Instance.Click(float.MaxValue);
					CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Skill);
				}
			}
		}
		else if(m_index == EquipOrder.Skill2)
		{
			if( m_MonthLockIcon==null ||  !m_MonthLockIcon.activeSelf)
			{
				if(!CSDatabase.instance.GetLockResult(LockType.TrainSkill, true))
				{
					CSTutorialManager.Instance.Click(float.MaxValue);
					CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Skill2);
				}
			}
		}
		else if(m_index == EquipOrder.PassiveSkill)
		{
			
			CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.PassiveSkill);
		}
		else if(m_index == EquipOrder.Hair)
		{
			CSTutorialManager.Instance.Click(float.MaxValue);
			CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Hair);
		}
		else if(m_index == EquipOrder.Bikini)
		{
			CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Bikini);
		}
		else if(m_index == EquipOrder.Gloves)
		{
			CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Gloves);
		}
		else if(m_index == EquipOrder.Waist)
		{
			CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Waist);
		}
		else if(m_index == EquipOrder.Shoes)
		{
			CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Shoes);
		}
		else if(m_index == EquipOrder.Accessory)
		{
			CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Accessory);
		}
	}
}
