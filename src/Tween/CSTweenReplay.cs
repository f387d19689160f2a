/*
 * Replays every child UITweener from its start on request; the object starts active only when
 * m_IsFirst is set.
 */
using UnityEngine;

public class CSTweenReplay : MonoBehaviour
{
    public bool m_IsFirst;
	private UITweener[] m_tweenList;
	// Use this for initialization
	void Start () 
	{
		m_tweenList = gameObject.GetComponentsInChildren<UITweener>();
        
        gameObject.SetActive(m_IsFirst);
    }

	public void OnReplay()
	{
        if(m_tweenList!=null)
    		Invoke("Replay",0.0f);

	}
	private void Replay()
	{
		// CancelInvoke drops other pending replays, so several OnReplay calls restart the tweens
		// once.
		CancelInvoke ();
        gameObject.SetActive(true);
		foreach(UITweener _go in m_tweenList)
		{
			
			_go.ResetToBeginning();
			_go.enabled = true;
		}
	}
}
