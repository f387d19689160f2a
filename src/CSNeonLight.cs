/*
 * Cycles through objects, showing one at a time. After m_DelayTime, Init zeroes the alpha of every
 * UIRect and collects the CSSoftEffect components. Show then hides the previous object, stops its
 * effect, reveals the next one (wrapping to the start), starts its effect and schedules itself
 * again after m_ShowTime.
 */
using UnityEngine;
using System.Collections;

public class CSNeonLight : MonoBehaviour {
	
	public GameObject[] m_GameObjectData;
	
	public float		m_ShowTime;
	public float		m_DelayTime;

	/// <summary>
	/// Starts at -1 so the first Show moves it to 0.
	/// </summary>
	private int m_Index = -1;
	private ArrayList	m_SoftEffect = new ArrayList();

	public void Start()
	{
		Invoke("Init", m_DelayTime);
	}
	
	void Init()
	{
		foreach(GameObject obj in m_GameObjectData)
		{
			CSSoftEffect soft = obj.gameObject.GetComponent<CSSoftEffect>();

			if(soft != null)
			{
				m_SoftEffect.Add(soft);
			}

			UIRect[] rects = obj.gameObject.GetComponentsInChildren<UIRect>();
			foreach(UIRect r in rects)
			{
				r.alpha = 0;
			}
		}

		if(m_SoftEffect.Count == 0)
		{
			// Null marks that no object has a soft effect, so Show skips the component lookup.
			m_SoftEffect = null;
		}

		Show();
	}
	
	GameObject 				m_NowGameObject;
	CSSoftEffect           	m_NowSoftEffect;
	
	private void Show()
	{
		if(m_NowGameObject != null)
		{
			UIRect[] rects = m_NowGameObject.gameObject.GetComponentsInChildren<UIRect>();
			foreach(UIRect r in rects)
			{
				r.alpha = 0;
			}
			
			if(m_NowSoftEffect != null)
			{
				m_NowSoftEffect.SoftStop();
			}
		}
		
		m_Index ++;
		
		// Wraps back to the first object. An empty m_GameObjectData makes the next line's indexing
		// throw.
		if(m_Index >= m_GameObjectData.Length)
		{
			m_Index = 0;
		}
		m_NowGameObject = m_GameObjectData[m_Index];

		UIRect[] _UIRects = m_NowGameObject.gameObject.GetComponentsInChildren<UIRect>();
		foreach(UIRect r in _UIRects)
		{
			r.alpha = 1;
		}
		
		if(m_SoftEffect != null)
		{
			m_NowSoftEffect = m_NowGameObject.gameObject.GetComponent<CSSoftEffect>();
			if(m_NowSoftEffect != null)
			{
				m_NowSoftEffect.SoftStart();
			}
		}
		
		Invoke("Show", m_ShowTime);
	}
}
