/*
 * After a delay, hides every listed object and then shows them one at a time in an endless loop.
 * Each object stays visible for its own time from m_ShowTime.
 */
using UnityEngine;

public class CSNeonLightForActive : MonoBehaviour 
{
	public GameObject[] m_GameObjectData;
	
	public float[] m_ShowTime;
	public float		m_DelayTime;
	
	public void Start()
	{
		Invoke("Init", m_DelayTime);
	}
	
	void Init()
	{
		foreach(GameObject obj in m_GameObjectData)
		{
			if(obj != null)
			{
				obj.SetActive(false);
			}
		}
		Show();
	}
	
	/// <summary>
	/// Starts at -1 so the first Show picks index 0. m_ShowTime needs an entry for each object.
	/// </summary>
	int m_Index = -1;
	GameObject m_NowGameObject;
	
	private void Show()
	{
		if(m_NowGameObject != null)
		{
			m_NowGameObject.SetActive(false);
		}
		
		m_Index ++;
		
		if(m_Index >= m_GameObjectData.Length)
		{
			m_Index = 0;
		}
		m_NowGameObject = m_GameObjectData[m_Index];
		
		if(m_NowGameObject != null)
		{
			m_NowGameObject.SetActive(true);
		}
		
		Invoke("Show", m_ShowTime[m_Index]);
	}
	
}
