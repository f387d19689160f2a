/*
 * Plays the opening effect on this object's UIPanel when the object starts.
 */
using UnityEngine;

public class CSInterfaceEffect : MonoBehaviour 
{
    UIPanel m_Panel;
	void Awake()
	{
        m_Panel = this.gameObject.GetComponent<UIPanel>();
	}

    void Start()
    {
        CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
    }
}
