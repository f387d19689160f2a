/*
 * Keeps a static instance and shows or hides its panel through SetVisible, while Start deactivates
 * the whole object.
 */
using UnityEngine;

public class CSMessageWaitServer : MonoBehaviour 
{
	static public CSMessageWaitServer s_instance;

	public UIPanel		m_Panel;

	
	void Awake()
    {
    	s_instance = this;	
    }

	// Use this for initialization
	void Start () 
	{
        gameObject.SetActive(false);
    }

	public void SetVisible(bool isVisible )
	{
		m_Panel.gameObject.SetActive( isVisible );
	}

}
