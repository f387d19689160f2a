/*
 * Sends this camera's output into a render texture for CSInterfaceGame's blur and back to the
 * screen. It also turns left clicks on a collider named Breast into a wave on the character at
 * index m_Target.
 */
using UnityEngine;

public class CSCameraBreastWave : MonoBehaviour
{
	public static CSCameraBreastWave m_instance = null;
	public ROLE_TYPE	m_Target	;

	public Camera		m_Camera;
	public RenderTexture m_RenderTexture;

	RaycastHit m_RaycastHit;

	void Awake(){
		m_instance = this;
	}

	public void StartBlur(GameObject Target){
		m_Camera.targetTexture = m_RenderTexture;
		if(CSInterfaceGame.s_Instance != null){
			CSInterfaceGame.s_Instance.StartBlur(m_Camera,Target, m_RenderTexture);
		}
	}

	public void StopBlur(){
		m_Camera.targetTexture = null;
		if(CSInterfaceGame.s_Instance != null){
			CSInterfaceGame.s_Instance.StopBlur();
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0) == true)
		{
			if (m_Camera != null)
			{
				// Rays reach at most 1000 units from the clicked screen point.
				if (Physics.Raycast(m_Camera.ScreenPointToRay(Input.mousePosition), out m_RaycastHit, 1000) == true)
				{
					if(m_RaycastHit.collider.name == "Breast"){
						CSCharManager.instance.m_CSCharControl[(int)m_Target].OnBreastWave();
					}

				}
			}
		}
	}
}
