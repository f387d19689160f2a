/*
 * Decides when to attach one shared prompt effect to a UI element and when to hide it. A caller
 * passes an anchor and the prompt type it cares about. CheckTargetCondition works out, in a fixed
 * priority order, which type the current state qualifies for, and the effect is shown only when
 * the two agree. The flags live on the instance set in Awake, and every static member reads
 * s_instance, so Awake must run before any of them is used.
 */
using UnityEngine;

public class CSPromptManager : MonoBehaviour 
{
	private static CSPromptManager s_instance;
	[SerializeField] private GameObject m_Effect;
	/// <summary>
	/// Created on first use from m_Effect and reused after that; it is moved between anchors rather
	/// than recreated.
	/// </summary>
	private GameObject m_EffectClone;
	public enum TargetType{None, Fight_General, Fight_Elite, Hallroad_Equip_Hair, Hallroad_Equip_Bikini, Hallroad_Equip_Glove, Hallroad_Equip_Shoes, Hallroad_Equip_Decorative, Hallroad_Equip_Waist, Hallroad_Training, PVP}
	/// <summary>
	/// The type last shown by s_CheckTargetType, which s_ReachTatget uses to clear only a matching
	/// prompt.
	/// </summary>
	private TargetType m_TargetType;

	[SerializeField] private bool m_Prompt_FightGeneral;
	[SerializeField] private bool m_Prompt_FightElite;
	[SerializeField] private bool m_Prompt_PVP;

	public static bool s_Prompt_FightGeneral
	{
		get{return s_instance.m_Prompt_FightGeneral;}
		set{s_instance.m_Prompt_FightGeneral = value;}
	}
	public static bool s_Prompt_FightElite
	{
		get{return s_instance.m_Prompt_FightElite;}
		// Besides storing the flag, asks an open general map to refresh its prompt display.
		set
		{
			s_instance.m_Prompt_FightElite = value;
			if(CSInterfaceMapGeneral.s_instance != null)
				CSInterfaceMapGeneral.s_instance.SetPrompt();
		}
	}
	public static bool s_Prompt_PVP
	{
		get{return s_instance.m_Prompt_PVP;}
		set{s_instance.m_Prompt_PVP = value;}
	}

	public static bool s_CheckEffectActiveSelf
	{
		get
		{
			if(s_instance.m_EffectClone == null)
				return false;
			else
				return s_instance.m_EffectClone.activeSelf;
		}
	}

	/// <summary>
	/// True only when some main panel is open that is neither the general map nor the fighting
	/// screen; the elite check below applies the same rule.
	/// </summary>
	private bool CheckReturn_Fight_General
	{
		get
		{
			if(CSUIsManager.s_MainPanel == null)
				return false;
			if(CSUIsManager.s_MainPanel.name == "InterfaceMapGeneral")
				return false;
			if(CSUIsManager.s_MainPanel.name == "InterfaceFighting")
				return false;
			return true;
		}
	}
	private bool CheckReturn_Fight_Elite
	{
		get
		{
			if(CSUIsManager.s_MainPanel == null)
				return false;
			if(CSUIsManager.s_MainPanel.name == "InterfaceMapGeneral")
				return false;
			if(CSUIsManager.s_MainPanel.name == "InterfaceFighting")
				return false;
			return true;
		}
	}

	/// <summary>
	/// False when any active child panel has a name other than the two accepted by
	/// CheckChildListCanShowByName; an empty list gives true.
	/// </summary>
	private bool CheckChildListCanShow
	{
		get
		{
			bool m_Receive = true;
			foreach(GameObject temp in CSUIsManager.s_ChildList)
			{
				if(temp.activeSelf && !CheckChildListCanShowByName(temp.name))
					m_Receive = false;
			}
			return m_Receive;
		}
	}

	private void Awake () 
	{
		s_instance = this;
	}

	/// <summary>
	/// The effect is attached only when the requested type equals the qualifying type. Because
	/// general is checked before elite, asking for Fight_Elite while Fight_General also qualifies
	/// shows nothing. The clone is reparented to attach and reset to unit scale at its local
	/// origin.
	/// </summary>
	public static void s_CheckTargetType(Transform attach, TargetType type, object codition = null)
	{
		if(type == CheckTargetCondition(codition))
		{
			s_instance.m_TargetType = type;
			if(s_instance.m_EffectClone == null)
				s_instance.m_EffectClone = Instantiate(s_instance.m_Effect, Vector3.zero, Quaternion.identity) as GameObject;
			s_instance.m_EffectClone.SetActive(true);
			s_instance.m_EffectClone.transform.parent = attach.transform;
			s_instance.m_EffectClone.transform.localScale = Vector3.one;
			s_instance.m_EffectClone.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// The gate shared by every prompt: no tutorial is running and no child panel outside the
	/// accepted names is active.
	/// </summary>
	private bool ReachBaseCondition()
	{
		if(CSTutorialManager.Instance.IsInTutorial())
			return false;
		
		if(!CheckChildListCanShow)
			return false;

		return true;
	}

	public static void s_DirectHide()
	{
		if(s_CheckEffectActiveSelf)
			s_instance.m_EffectClone.SetActive(false);
	}
	/// <summary>
	/// Only reactivates an existing clone, so if none was ever created nothing happens; the PVP
	/// flag is not considered.
	/// </summary>
	public static void s_DirectShow()
	{
		if(s_instance.m_Prompt_FightElite || s_instance.m_Prompt_FightGeneral)
		{
			if(s_instance.m_EffectClone != null)
				s_instance.m_EffectClone.SetActive(true);
		}
	}

	/// <summary>
	/// The first match wins, in this order: equipment slots, training, general fight, elite fight,
	/// then PVP. Check_Hallroad_Equip and Check_Training return false as shown, so they never
	/// match.
	/// </summary>
	private static TargetType CheckTargetCondition(object codition)
	{
		if(!s_instance.ReachBaseCondition())
			return TargetType.None;

		if(s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Hair))
			return TargetType.Hallroad_Equip_Hair;
		if(s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Bikini))
			return TargetType.Hallroad_Equip_Bikini;
		if(s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Gloves))
			return TargetType.Hallroad_Equip_Glove;
		if(s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Shoes))
			return TargetType.Hallroad_Equip_Shoes;
		if(s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Accessory))
			return TargetType.Hallroad_Equip_Decorative;
		if(s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Waist))
			return TargetType.Hallroad_Equip_Waist;

		if(s_instance.Check_Training())
			return TargetType.Hallroad_Training;

		if(s_instance.Check_Fight_General(codition))
			return TargetType.Fight_General;
		if(s_instance.Check_Fight_Elite())
			return TargetType.Fight_Elite;

		if(s_instance.Check_PVP())
			return TargetType.PVP;

		return TargetType.None;
	}

	public static void s_ClearPrompt()
	{
		if(s_CheckEffectActiveSelf)
			s_instance.m_EffectClone.SetActive(false);

		s_Prompt_FightGeneral = false;
		// Going through the property setter also refreshes the general map's prompt; the PVP flag
		// is left as it is.
		s_Prompt_FightElite = false;
	}
	public static void s_ReachTatget(TargetType type)
	{
		// Clears only when the type last shown matches, so reaching a different target leaves the
		// prompt in place.
		if(s_instance.m_TargetType == type)
		{
			if(s_CheckEffectActiveSelf)
				s_instance.m_EffectClone.SetActive(false);

			s_Prompt_FightGeneral = false;
			s_Prompt_FightElite = false;
		}
	}

	public static void s_ForReturn(Transform attach)
	{
		if(s_instance.ReachBaseCondition())
		{
			// Skipped while the effect is showing, so an active prompt is not moved. Both fight
			// types may be tried, and each call attaches only if the state qualifies for that
			// type.
			if(!s_CheckEffectActiveSelf)
			{
				if(s_instance.CheckReturn_Fight_General)
					s_CheckTargetType(attach, TargetType.Fight_General);
				if(s_instance.CheckReturn_Fight_Elite)
					s_CheckTargetType(attach, TargetType.Fight_Elite);
			}
		}
		else
		{
			if(s_CheckEffectActiveSelf)
				s_instance.m_EffectClone.SetActive(false);
		}
	}
	private bool CheckChildListCanShowByName(string name)
	{
		if(name == "InterfaceStory")
			return true;
		if(name == "InterfacePVP_SettingRole")
			return true;
		return false;
	}

	private bool Check_Fight_General(object codition)
	{
		if(codition != null)
		{
			// A condition passed here must be a ChapterInfo, or the cast throws. It qualifies when
			// the chapter is a Dream chapter whose ID equals the map's current arrow and
			// CheckIsFinish(19) is false.
			CSDatabase.ChapterInfo info = (CSDatabase.ChapterInfo)codition;

			if(info.m_Type == CSDatabase.CSChapterType.Dream && info.m_ID == CSInterfaceMapGeneral.GetArrow() && CSTutorialManager.Instance.CheckIsFinish(19) == false)
				return true;
		}
		else
		{
			// With no condition, the general prompt applies while CheckIsFinish(19) is false or
			// while the general flag is set.
			if(CSTutorialManager.Instance.CheckIsFinish(19) == false)
				return true;
			if(s_Prompt_FightGeneral)
				return true;
		}

		return false;
	}
	private bool Check_Fight_Elite()
	{
		if(!s_Prompt_FightElite)
			return false;

		return true;
	}
	private bool Check_Hallroad_Equip(CSDatabase.InventoryType type)
	{
		return false;
	}
	private bool Check_Training()
	{
		return false;
	}
	private bool Check_PVP()
	{
		if(CSTutorialManager.Instance.IsInTutorial())
			return false;
		// PVP qualifies once CheckIsFinish(9) is true, PVP is unlocked, and no PVP role is stored
		// yet, meaning it is null or empty.
		if(CSTutorialManager.Instance.CheckIsFinish(9) && !CSDatabase.instance.GetLockResult(CSDatabase.LockType.PVP) && string.IsNullOrEmpty(CSDataCenter.s_instance.m_PVP_Role))
			return true;
		return false;
	}
}
