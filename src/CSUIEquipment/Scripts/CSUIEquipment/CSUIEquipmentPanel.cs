/*
 * Opens the equipment screen and chooses which category tab appears first. OpenPanel stores the
 * requested category and a first-entry flag in static fields. If the panel instance already
 * exists, OpenPanel calls ShowUI at once. Otherwise it asks CSUIsManager.s_LoadMainUI to load the
 * screen and passes a callback that calls ShowUI and then the caller's callback. ShowUI reads the
 * static fields, so both must be set before it runs. While the panel exists, Update calls
 * RotateCharacter every frame.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIEquipmentPanel : MonoBehaviour
{
	/// <summary>
	/// Category that the next ShowUI opens. None, or any type without its own case, takes the
	/// default branch, which moves the camera and brings the attribute and equipped panels.
	/// </summary>
	private static CSUICategory.CategoryType m_DefaultOpenType = CSUICategory.CategoryType.None;
	/// <summary>
	/// Set true only when OpenPanel has to load the screen, so ShowUI calls CSUICategory.BringPanel
	/// on that first entry and not when the panel was already showing.
	/// </summary>
	private static bool m_FirstEnterEquipmentPanel = false;
	/// <summary> 单例对象 </summary>
	public static CSUIEquipmentPanel instance {get; private set;}

	public GameObject m_SkillButton;
	/// <summary> 界面是否显示 </summary>
	public static bool isShow	{ get { return instance != null; } }

	/// <summary> Unity的Awake </summary>
	void Awake ()
	{
		instance = this;
	}

	void OnDestroy()
	{
		// Cleared only when this object is the registered instance, so destroying an older panel
		// cannot wipe a newer panel's registration.
		if (instance == this) instance = null;

		// The rotation reset goes through CSCharManager.instance, so it is skipped when that is
		// null or when the application is quitting.
		if (!CSGameApplication.isQuitting && CSCharManager.instance != null)
			CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity ;
	}

	void Start()
	{
		CSRotateCharacter.instance. CreateRoleCollider(transform);
		CSInterfaceBattleLoading.s_instance.SetVisible(false, null);
	}
	
	void Update()
	{
		CSRotateCharacter.instance.RotateCharacter();
	}

	public static void OpenPanel(CSUICategory.CategoryType type = CSUICategory.CategoryType.None, System.Action callback = null)
	{
		m_DefaultOpenType = type;

		// When the panel is already shown, ShowUI and the callback run synchronously here.
		// Otherwise both run only inside the load callback.
		if(isShow)
		{
			m_FirstEnterEquipmentPanel = false;
            ShowUI();
			if (callback != null)
				callback();
		}
		else
		{
			m_FirstEnterEquipmentPanel = true;
            CSUIsManager.s_LoadMainUI("InterfaceEquipment", "InterfaceBoxingHall", () => { ShowUI(); if (callback != null) callback(); });
		}
	}

	public static void ShowUI()
	{
		CSUIRoleAttribute.instance.SetSkillButtonActive(false);
		if(m_FirstEnterEquipmentPanel)
		{
			CSUICategory.instance.BringPanel();
		}
		switch(m_DefaultOpenType)
		{
		case CSUICategory.CategoryType.Hair :
			CSUICategory.instance.OnHairClick();break;
		case CSUICategory.CategoryType.Bikini :
			CSUICategory.instance.OnBikiniClick();break;
		case CSUICategory.CategoryType.Gloves :
			CSUICategory.instance.OnGloveClick();break;
		case CSUICategory.CategoryType.Shoes :
			CSUICategory.instance.OnShoesClick();break;
		case CSUICategory.CategoryType.Waist :
			CSUICategory.instance.OnWaistClick();break;
		case CSUICategory.CategoryType.Accessory :
			CSUICategory.instance.OnAccessoryClick();break;
		case CSUICategory.CategoryType.Skill :
			// For the Skill tab, an active tutorial is advanced before the tab opens.
			if(CSTutorialManager.Instance.IsInTutorial())
				CSTutorialManager.Instance.DoTutorial();
			CSUICategory.instance.OnSkillClick();
			break;
		case CSUICategory.CategoryType.Skill2 :
			CSUICategory.instance.OnSkill2Click();break;
		case CSUICategory.CategoryType.PassiveSkill :
			CSUICategory.instance.OnPassiveSkillClick();break;
		default :
			CSTakeCamera.TakeCameraTo(2, EaseType.Linear, 0.2f);
			CSUIRoleAttribute.instance.BringPanel();
			CSUIRoleEquiped.instance.BringPanel();
			break;
		}
	}
}
