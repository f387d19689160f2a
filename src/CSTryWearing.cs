/*
 * Previews equipment on a model. TestShow builds an NPC look from the player's face, skin, breast
 * and six equipment slots, puts the chosen item (a fragment resolved to its equipment) in its
 * slot, and passes the look and LoadBodyOK to CSGameManager through static fields. A dedicated
 * camera then zooms to the item's body region. Parse, Update and Release let a mouse drag spin the
 * model, and ResetShow puts rotation and camera back.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSTryWearing : MonoBehaviour
{
	public static bool		s_TestShow = false;

	[SerializeField]
	private Camera				m_Camera;
	[SerializeField]
	private GameObject			m_RoleTexture;
	/// <summary>
	/// Index 0 is the full view; ClickCameraMax uses 1 for Bikini and Waist, 2 for Hair and
	/// Accessory, 3 for Gloves and 4 for Shoes.
	/// </summary>
	private Vector3[]			m_Camera768;
	private Quaternion			m_InitRoleRotation;
	private CSDatabase.InventoryInfo	m_InventoryInfo;
	private CSDatabase.NpcInfo m_MultiTryRecord;

    void Awake()
    {
		// Saved so that ResetShow can undo drag rotation.
		m_InitRoleRotation	= CSCharManager.instance.m_Enemy.transform.localRotation;

		// Renders only layer 11.
		m_Camera.cullingMask = 1 << 11;

		m_Camera768		= new Vector3[5];
		m_Camera768[0]	= new Vector3(		 0f,	-0.15f,  -4f);
		m_Camera768[1]	= new Vector3(		 0f,	 0.08f,  -2f);
		m_Camera768[2]	= new Vector3(		 0f,	 0.40f,  -2f);
		m_Camera768[3]	= new Vector3(		 0f,	-0.16f,  -2f);
		m_Camera768[4]	= new Vector3(		 0f, 	-0.58f,  -2f);
	
		m_Camera.transform.position = m_Camera768[0];
		m_Camera.transform.rotation	= Quaternion.Euler(0f, 0f, 0f);

		// Stays hidden until LoadBodyOK runs.
		m_RoleTexture.gameObject.SetActive(false);
    }

    void Update()
    {
        // All components at int.MaxValue mean no drag; moving the mouse 10 px left gives gap 10
        // and turns the model 10 degrees about Y.
        if (m_IsParse && m_ParsePos != new Vector3(2147483647, 2147483647, 2147483647) && m_ParsePos != Input.mousePosition)
        {
            float gap = m_ParsePos.x - Input.mousePosition.x;

            m_ParsePos = Input.mousePosition;

            CSCharManager.instance.m_Enemy.transform.Rotate(0, gap, 0);
        }
    }
	
	public bool TestShow(CSDatabase.BaseInfo info, bool MultiTry = false)
	{
		// The flag is set even when the method returns false.
		s_TestShow = true;
		if(info == null)
		{
			return false;
		}

		if(CSDatabase.instance.GetDataTypeById(info.m_id) == CSDatabase.DataType.Fragment)
		{
			CSDatabase.FragmentInfo temp = CSDatabase.instance.GetFragmentInfoById(info.m_id);
			// The caller's info object is changed in place to the equipment id.
			info.m_id = temp.m_correspondingEquipment;
		}

		if(CSDatabase.instance.GetDataTypeById(info.m_id) == CSDatabase.DataType.Equipment)
		{
			m_InventoryInfo = CSDatabase.instance.GetInventoryInfoById(info.m_id);
		}

		if(m_InventoryInfo == null)
		{
			return false;
		}

		CSDatabase.NpcInfo Rele = GetDefaultNpcRole();
		// With MultiTry the first record is kept and reused, so each new item adds to earlier ones
		// until ResetShow clears it.
		if(MultiTry == true)
		{
			if(m_MultiTryRecord == null)
			{
				m_MultiTryRecord = Rele;
			}
			else
			{
				Rele = m_MultiTryRecord;
			}
		}

		// Types not listed leave the outfit unchanged.
		switch(m_InventoryInfo.m_type)
		{
		case CSDatabase.InventoryType.Bikini:
			Rele.m_equipIn[(int)CSDatabase.EquipOrder.Bikini] = m_InventoryInfo.m_id;
			break;
			
		case CSDatabase.InventoryType.Gloves:
			Rele.m_equipIn[(int)CSDatabase.EquipOrder.Gloves] = m_InventoryInfo.m_id;
			break;
			
		case CSDatabase.InventoryType.Hair:
			Rele.m_equipIn[(int)CSDatabase.EquipOrder.Hair] = m_InventoryInfo.m_id;
			break;
			
		case CSDatabase.InventoryType.Shoes:
			Rele.m_equipIn[(int)CSDatabase.EquipOrder.Shoes] = m_InventoryInfo.m_id;
			break;
			
		case CSDatabase.InventoryType.Waist:
			Rele.m_equipIn[(int)CSDatabase.EquipOrder.Waist] = m_InventoryInfo.m_id;
			break;

		case CSDatabase.InventoryType.Accessory:
			Rele.m_equipIn[(int)CSDatabase.EquipOrder.Accessory] = m_InventoryInfo.m_id;
			break;

		}
		
		// The preview is handed over through CSGameManager's static fields, with LoadBodyOK as the
		// completion callback.
		CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
		CSGameManager.s_FightingNpcInfo = Rele;
		ClickCameraMax();
		
		return true;
	}

	public void LoadBodyOK()
	{
		CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
		m_RoleTexture.gameObject.SetActive(true);
	}

	public void ResetShow()
	{
		s_TestShow = false;
		// Only a prepared show is reset; the camera jumps back without a tween.
		if(m_InventoryInfo != null)
		{
			m_InventoryInfo = null;
			m_MultiTryRecord = null;
			m_IsParse = false;
			CSCharManager.instance.m_Enemy.transform.localRotation	= m_InitRoleRotation;
			m_Camera.transform.position = m_Camera768[0];
		}
	}
	
	
	private Vector3 m_ParsePos = new Vector3(2147483647, 2147483647, 2147483647);

	/// <summary>
	/// Copies the player's face, skin, breast and six equipped item ids into a new packet.
	/// </summary>
	private PacketRoleInfo GetDefaultRole()
	{
		PacketRoleInfo Rele = new PacketRoleInfo();

		Rele.BodyFaceId = CSDataCenter.m_PKRoleInfo.BodyFaceId;
		Rele.BodySkinId = CSDataCenter.m_PKRoleInfo.BodySkinId;
		Rele.BodyBreastId = CSDataCenter.m_PKRoleInfo.BodyBreastId;
		
		Rele.SetEquipIn((int)CSDatabase.EquipOrder.Bikini	, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Bikini]);
		Rele.SetEquipIn((int)CSDatabase.EquipOrder.Gloves	, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Gloves]);
		Rele.SetEquipIn((int)CSDatabase.EquipOrder.Hair	, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Hair]);
		Rele.SetEquipIn((int)CSDatabase.EquipOrder.Shoes	, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Shoes]);
		Rele.SetEquipIn((int)CSDatabase.EquipOrder.Waist	, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Waist]);
		Rele.SetEquipIn((int)CSDatabase.EquipOrder.Accessory	, CSDataCenter.m_PKRoleInfo.EquipIn[(int)CSDatabase.EquipOrder.Accessory]);
		
		return Rele;
	}

	private CSDatabase.NpcInfo GetDefaultNpcRole()
	{
		PacketRoleInfo SampleRole = GetDefaultRole();
		CSDatabase.NpcInfo Rele		= new CSDatabase.NpcInfo();
		
		Rele.m_faceId				= SampleRole.BodyFaceId;
		Rele.m_skinId				= SampleRole.BodySkinId;
		Rele.m_breastId				= SampleRole.BodyBreastId;
		// Six slots, indices 0 to 5, matching the slots GetDefaultRole fills.
		Rele.m_equipIn				= new string[6];
		for(int i = 0; i < 6; i++)
		{
			Rele.m_equipIn[i]		= SampleRole.EquipIn[i];
		}

		return Rele;
	}

		
	private void CameraMove(Vector3 Pos)
	{
		// Kills the previous camera tween so quick clicks do not overlap; the move takes 0.5 s.
		HOTween.Kill(m_Camera.transform);
		
		TweenParms parms						= new TweenParms();
		parms.AutoKill(true);
		parms.Prop("position", Pos);
		HOTween.To(m_Camera.transform, 0.5f, parms);
	}
	
	public void ClickCameraMin()
	{
		CameraMove(m_Camera768[0]);
	}
	
	public void ClickCameraMax() 
	{
		// Needs m_InventoryInfo, which a successful TestShow sets.
		switch(m_InventoryInfo.m_type)
		{
			
		case CSDatabase.InventoryType.Bikini:
			CameraMove(m_Camera768[1]);
			break;
			
		case CSDatabase.InventoryType.Gloves:
			CameraMove(m_Camera768[3]);
			break;
			
		case CSDatabase.InventoryType.Hair:
			CameraMove(m_Camera768[2]);
			break;
			
		case CSDatabase.InventoryType.Shoes:
			CameraMove(m_Camera768[4]);
			break;
			
		case CSDatabase.InventoryType.Waist:
			CameraMove(m_Camera768[1]);
			break;

		case CSDatabase.InventoryType.Accessory:
			CameraMove(m_Camera768[2]);
			break;

		}
	}
	private bool m_IsParse = false;
	public void Parse()
	{
		// Stores the starting mouse position that Update measures against.
		m_IsParse = true;
		m_ParsePos = Input.mousePosition;
	}
	
	public void Release()
	{
		m_IsParse = false;
		// Restoring the sentinel stops Update from rotating.
		m_ParsePos = new Vector3(2147483647, 2147483647, 2147483647);
	}
}
