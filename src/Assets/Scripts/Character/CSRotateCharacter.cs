using UnityEngine;

// Turns the player's boxer on a drag across the lobby panels that show her (boxing hall, equipment, items, training,
// fragments): a press on the panel's role area starts the turn, moving sideways turns her, letting go ends it.
public class CSRotateCharacter
{
	private static CSRotateCharacter s_instance;

	public static CSRotateCharacter instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new CSRotateCharacter();
			}
			return s_instance;
		}
	}

	// A drag is turning the role.
	public bool m_isRotatingRole;

	// Degrees turned by the current drag.
	public float m_AddRotateAngle;

	private GameObject m_RoleCollider;
	private float m_LastMouseX;

	// The role area: a collider the size of the screen under the panel, behind its buttons.
	public void CreateRoleCollider(Transform parent)
	{
		m_RoleCollider = new GameObject("RoleCollider");
		m_RoleCollider.transform.parent = parent;
		m_RoleCollider.transform.localPosition = Vector3.zero;
		m_RoleCollider.transform.localScale = Vector3.one;
		float adjust = CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
		m_RoleCollider.AddComponent<BoxCollider>().size = new Vector3(Screen.width * adjust, Screen.height * adjust, 1f);
		m_isRotatingRole = false;
		m_AddRotateAngle = 0f;
	}

	// Called every frame by the panel.
	public void RotateCharacter()
	{
		if (Input.GetMouseButtonDown(0))
		{
			m_isRotatingRole = m_RoleCollider != null && UICamera.hoveredObject == m_RoleCollider;
			m_AddRotateAngle = 0f;
			m_LastMouseX = Input.mousePosition.x;
		}
		else if (!Input.GetMouseButton(0))
		{
			m_isRotatingRole = false;
		}

		if (!m_isRotatingRole)
		{
			return;
		}

		float gap = m_LastMouseX - Input.mousePosition.x;
		m_LastMouseX = Input.mousePosition.x;
		CSCharManager.instance.m_Player.transform.Rotate(0f, gap, 0f);
		m_AddRotateAngle += Mathf.Abs(gap);
	}
}
