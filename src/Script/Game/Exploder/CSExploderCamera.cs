/*
 * Keeps two per-role cameras that are both turned off in Awake; ShowCamera enables one by
 * ROLE_TYPE index and HideCamera disables both. The serialized array must have a slot for each
 * role index.
 */
using UnityEngine;

public class CSExploderCamera : MonoBehaviour
{
	public static CSExploderCamera s_instance;

	[SerializeField]
	private GameObject[] m_Camera = new GameObject[2];



	void Awake()
	{
		s_instance = this;
		m_Camera[(int)ROLE_TYPE.PLAYER].SetActive(false);
		m_Camera[(int)ROLE_TYPE.ENEMY].SetActive(false);

	}


	public void ShowCamera(ROLE_TYPE Type)
	{
		m_Camera[(int)Type].SetActive(true);
	}

	public void HideCamera()
	{
		m_Camera[(int)ROLE_TYPE.PLAYER].SetActive(false);
		m_Camera[(int)ROLE_TYPE.ENEMY].SetActive(false);
	}

}
