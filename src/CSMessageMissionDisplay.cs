/*
 * Shows queued mission-finished messages one after another. AddText appends an entry and starts
 * playback only when idle. Each Play shows the next entry and plays an effect whose end callback,
 * PlayEnd, either plays the following entry or hides the object and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSMessageMissionDisplay : MonoBehaviour
{
    static public CSMessageMissionDisplay s_instance;

	public UIPanel		m_Panel;
	public UILabel		m_Message;	
	public CSPlayEffect	m_Effect;
	public List<string>	m_TextList = new List<string>();
	
	bool				m_IsPlay = false;
	int					m_AccIndex = 0;

	void Awake()
    {
    	s_instance = this;	
    }

	// Use this for initialization
	void Start () 
	{
        gameObject.SetActive(false);
    }
	
	public void AddText( string Message )
	{
		m_TextList.Add( Message );
		if( m_IsPlay == false )
		{
			gameObject.SetActive(true);
			m_AccIndex = 0;
			Play();			
		}
	}

	void Play()
	{
		string Message = Localization.Get("MsgMissionFinish");
		// The "##" placeholder in the localized template is replaced with the entry wrapped in
		// green color tags.
		Message = Message.Replace("##", "[00FF00]"+m_TextList[m_AccIndex]+"[-]");
		m_Message.text = Message;
		m_AccIndex ++;
		m_IsPlay = true;
		m_Effect.Play( PlayEnd );
	}

	void PlayEnd()
	{
		m_IsPlay = false;
		if( m_AccIndex < m_TextList.Count )
		{
			Play();
		}
		else
		{
			gameObject.SetActive(false);
			m_TextList.Clear();
		}
	}
	
	public void DirectHide()
	{
		m_IsPlay = false;
		gameObject.SetActive(false);
		m_TextList.Clear();
	}
	
}
