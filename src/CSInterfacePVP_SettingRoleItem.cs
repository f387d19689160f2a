/*
 * Fills one row of the PVP role-setting list from a PacketRoleInfo and turns presses on its icons
 * into popups. SetData must run before any other handler, because it stores the role data and the
 * parent screen that every handler reads. Skill, passive and equipment icons are looked up through
 * CSDatabase. Equipment goes into CSItemObject slots in a different order from EquipIn, and the
 * IconPress_N handlers use the same mapping to read the data back. Each press handler opens a
 * shared popup at a fixed offset, and the matching release handler hides it.
 */
using UnityEngine;
using System;

public class CSInterfacePVP_SettingRoleItem : MonoBehaviour
{
	#region Member

	[SerializeField]
	private UISprite	m_RoleIcon		= null;
	[SerializeField]
	private UILabel		m_RoleLv		= null;
	[SerializeField]
	private UIButton	m_Selectbg		= null;
	[SerializeField]
	private UISprite	m_SelectIcon	= null;

	[SerializeField]
	private UISprite	m_RoleBG = null;

	[SerializeField]
	private UISprite	m_PassiveSkillIcon = null;
	[SerializeField]
	private UISprite[]	m_SkillIcon = null;
	[SerializeField]
	private CSItemObject[]	m_ItemObject = null;

	[SerializeField]
	private UISprite m_LockIcon = null;//鎖
	
	private CSInterfacePVP_SettingRole	m_InterfacePVP_SettingRole	= null;
	private PacketRoleInfo				m_Data						= null;
	
	/// <summary>
	/// Holder for the tutorial prompt. SetPrompt replaces it with a new object on every SetData
	/// call.
	/// </summary>
	private GameObject				m_AttachPrompt					= null;

	#endregion

	#region Main Function
	public void SetData(CSInterfacePVP_SettingRole InterfacePVP_SettingRole, PacketRoleInfo Data)
	{
		m_Data = Data;
		m_InterfacePVP_SettingRole = InterfacePVP_SettingRole;
		
		m_RoleIcon.spriteName = "head_" + m_Data.RoleID;
		m_RoleLv.text = Localization.Get("LvText") + m_Data.LV.ToString();

		m_RoleBG.spriteName = "bar_" + m_Data.RoleID;
		
		UpdateSelect();

		// Each entry of Nirvana_Use fills the icon at the same index, so Nirvana_Use must not be
		// longer than m_SkillIcon. An ID with no SkillInfo gets the sprite name "null".
		for (int _SkillIndex = 0; _SkillIndex < m_Data.Nirvana_Use.Length; _SkillIndex++)
		{
			string _SkillID = m_Data.Nirvana_Use[_SkillIndex];
			UISprite _SkillIcon = m_SkillIcon[_SkillIndex];
			
			CSDatabase.SkillInfo _SkillInfo = CSDatabase.instance.GetSkillInfoById(_SkillID);
			if (_SkillInfo != null)
				_SkillIcon.spriteName = _SkillInfo.m_icon;
			else
				_SkillIcon.spriteName = "null";
		}
		
		{
			CSDatabase.SkillInfo _SkillInfo = CSDatabase.instance.GetSkillInfoById(m_Data.PassiveSkill);
			if (_SkillInfo != null)
				m_PassiveSkillIcon.spriteName = _SkillInfo.m_icon;
			else
				m_PassiveSkillIcon.spriteName = "null";
		}

		// EquipIn and the item slots are ordered differently: EquipIn[3] goes to slot 5,
		// EquipIn[4] to slot 3 and EquipIn[5] to slot 4. IconPress_3 to IconPress_5 follow this
		// same mapping.
		SetEquipData(m_Data.EquipIn[0], 0);
		SetEquipData(m_Data.EquipIn[1], 1);
		SetEquipData(m_Data.EquipIn[2], 2);
		SetEquipData(m_Data.EquipIn[3], 5);
		SetEquipData(m_Data.EquipIn[4], 3);
		SetEquipData(m_Data.EquipIn[5], 4);

		//角色技2關閉
		bool _IsOpen = CSDataCenter.s_instance.m_VIP.m_SkillAmount == 2 ? true : false;
		// The lock shows unless the VIP skill amount is exactly 2. SkillIconPress reads whether
		// the lock is active to decide whether the second skill is blocked.
		m_LockIcon.gameObject.SetActive(!_IsOpen);

		//教學
		SetPrompt();
		// Switching the new prompt object off and then on makes Unity run its components' enable
		// step again.
		m_AttachPrompt.SetActive(false);
		m_AttachPrompt.SetActive(true);
	}

	//教學
	public void SetPrompt()
	{
		// Creates a new object on layer 8 with its own UIPanel at depth 10. It is parented to the
		// setting screen, placed on the select background, and handed to CSPromptManager with the
		// PVP target type.
		m_AttachPrompt = new GameObject();
		m_AttachPrompt.layer = 8;
		UIPanel panel = m_AttachPrompt.AddComponent<UIPanel>();
		panel.depth = 10;
		m_AttachPrompt.transform.parent = m_InterfacePVP_SettingRole.transform;
		m_AttachPrompt.transform.position = m_Selectbg.transform.position;
		m_AttachPrompt.transform.localScale = Vector3.one;
		CSPromptManager.s_CheckTargetType(m_AttachPrompt.transform, CSPromptManager.TargetType.PVP);
	}

	public void SetEquipData(string EquipID, int Index)
	{
		CSItemObject _ItemObject = m_ItemObject[Index];
		_ItemObject.m_ShowInit = false;
		_ItemObject.SetData(EquipID);
	}

	public void ClickItem()
	{
		m_InterfacePVP_SettingRole.ClickItem(m_Data);
	}

	public void UpdateSelect()
	{
		// The checkbox sprite and the tick both use one test: whether this row's RoleID equals the
		// PVP role stored in CSDataCenter.
		m_Selectbg.normalSprite = CSGlobalScript.s_GetCheckbox(m_Data.RoleID == CSDataCenter.s_instance.m_PVP_Role);
		m_SelectIcon.gameObject.SetActive(m_Data.RoleID == CSDataCenter.s_instance.m_PVP_Role);
	}

	#endregion

	#region Equip Function
	/// <summary>
	/// Builds popup data for EquipIn[Index] from the player's own inventory. It returns null when
	/// that ID is not owned, and IconPress then shows nothing.
	/// </summary>
	private CSPVP_PlayerEquip GetEquipData(int Index)
	{
		string _EquipID = m_Data.EquipIn[Index];
		CSPVP_PlayerEquip _PlayerEquip = new CSPVP_PlayerEquip();
		_PlayerEquip.m_ID = _EquipID;
		CSDatabase.InventoryInfo _InventoryInfo = CSDatabase.instance.GetInventoryOwn(_EquipID);
		if (_InventoryInfo != null)
		{
			_PlayerEquip.m_Lv = _InventoryInfo.m_lv;
			_PlayerEquip.m_Quality = _InventoryInfo.Quality;
			_PlayerEquip.m_PropertyValue = CSDataCenter.GetEquipmentPropertyValue(_PlayerEquip.m_ID, 0);
			return _PlayerEquip;
		}
		return null;
	}
	
	public void IconPress_0()
	{
		IconPress(GetEquipData(0));
	}
	
	public void IconPress_1()
	{
		IconPress(GetEquipData(1));
	}
	
	public void IconPress_2()
	{
		IconPress(GetEquipData(2));
	}

	/// <summary>
	/// Slot 3 displays EquipIn[4] (see the SetEquipData calls), so its press reads index 4. Slots 4
	/// and 5 likewise read indexes 5 and 3.
	/// </summary>
	public void IconPress_3()
	{
		IconPress(GetEquipData(4));
	}

	public void IconPress_4()
	{
		IconPress(GetEquipData(5));
	}
	
	public void IconPress_5()
	{
		IconPress(GetEquipData(3));
	}
	
	private void IconPress(CSPVP_PlayerEquip Data)
	{
		if (Data != null)
		{
			CSMessageEquipInfo.s_instance.OnMessageDisplay(Data, new Vector3(-200f, 20f, 0f), true);
		}
	}
	
	private void IconRelease()
	{
		CSMessageEquipInfo.s_instance.OnMessageHide();
	}
	#endregion
	
	#region Role Info Function
	private void RoleIconPress()
	{
		// The stats shown are the role's base values. The equipment values and the EquipIn-based
		// addition are passed to Add on that same base object, which is then displayed.
		CSPropertyValue _PropertyValue = CSDataCenter.GetRolePropertyValue(m_Data);
		CSPropertyValue _PropertyValue_Equip = CSDataCenter.GetRoleEquipPropertyValue(m_Data);
		_PropertyValue.Add(_PropertyValue_Equip);
		
		CSPropertyValue _EquipAdditionPropertyValue = CSDataCenter.GetEquipAddition(m_Data.EquipIn);
		_PropertyValue.Add(_EquipAdditionPropertyValue);
		
		CSMessageRolePVP.s_instance.OnMessageDisplayAttribute(m_Data, new Vector3(200f, 20f, 0f), true, _PropertyValue);
	}
	
	private void RoleIconRelease()
	{
		CSMessageRolePVP.s_instance.OnMessageHide();
	}
	
	private void RoleIconClick()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial();
		// The AI screen loads through a callback. The callback opens it for this row's role and
		// does nothing if the loaded object is null.
		CSUIsManager.s_LoadChildUI("InterfacePVP_RoleAI", delegate(GameObject go)
		{
			if (go != null)
			{
				go.GetComponent<CSInterfacePVP_RoleAI>().Show(m_Data);
			}
		});
	}
	#endregion
	
	#region Skill Function	
	public void SkillIconPress_0()
	{
		SkillIconPress(0);
	}	
	
	public void SkillIconPress_1()
	{
		SkillIconPress(1);
	}	
	
	private void SkillIconPress(int Index)
	{
		// While the lock icon set in SetData is visible, pressing the second skill shows the lock
		// message instead of the skill info.
		if (Index == 1 && m_LockIcon.gameObject.activeSelf)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(CSDatabase.instance.GetLockSkillInfo(), -1);
			return;
		}

		string _SkillID = m_Data.Nirvana_Use[Index];
		
		CSDatabase.SkillInfo _SkillInfo = CSDatabase.instance.GetSkillInfoById(_SkillID);
		if (_SkillInfo != null)
		{
			CSMessageSkillInfo.s_instance.OnMessageDisplay(_SkillInfo, new Vector3(400f, 20f, 0f), true);
		}
	}
	
	private void SkillIconRelease()
	{
		// Hides both popups, because the press may have opened either the lock message or the
		// skill info.
		CSMessageDisplay.s_instance.OnMessageHide();
		CSMessageSkillInfo.s_instance.OnMessageHide();
	}
	
	private void PassiveSkillIconPress()
	{
		CSDatabase.SkillInfo _SkillInfo = CSDatabase.instance.GetSkillInfoById(m_Data.PassiveSkill);
		if (_SkillInfo != null)
		{
			CSMessageSkillInfo.s_instance.OnMessageDisplay(_SkillInfo, new Vector3(400f, 20f, 0f), true);
		}
	}
	
	private void PassiveSkillIconRelease()
	{
		CSMessageDisplay.s_instance.OnMessageHide();
		CSMessageSkillInfo.s_instance.OnMessageHide();
	}
	#endregion
}
