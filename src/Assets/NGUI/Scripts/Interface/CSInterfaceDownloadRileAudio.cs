/*
 * Shows download progress for one character's voice bundles. Show stores the role id statically
 * and opens the screen only when asset bundles are in use. Start queues that role's audio and
 * loads the bundles, and a finished report closes the screen.
 */
using UnityEngine;

public class CSInterfaceDownloadRileAudio : MonoBehaviour 
{	
	public static string s_RoleID;
	public CSTexture m_Texture;
	public UILabel m_LoadingText;
	public UISlider m_Slider;
	public UILabel m_LoadingNoteText;
	int m_Acc;

	public static void Show(string RoleID)
	{		
		s_RoleID = RoleID;

		if(CSSceneManager.s_instance.m_UseAssetBoundle)
		{
			CSUIsManager.s_LoadChildUI("InterfaceDownloadRoleAudio", null);
		}
	}	
		
	// Use this for initialization
	void Start () 
	{
		m_Texture.SetTexture("NPC", "Texture/Character/" + s_RoleID, -1, null);
		m_LoadingText.text = "0.00%";
		m_Slider.value = 0;

		//資料都下載完成的情況下，開始進行角色語音的下載
		AssetLoader.instance.ClearReady();
		CSRoleAudio.s_instance.AddDownloadData();
		AssetLoader.instance.Initialize(()=>
		{
			AssetLoader.instance.LoadAssetBundlesToLocal((int Result, float Progress) =>
			{
				OnLoadBundlesToLocalFinished(Result, Progress);
			}
			);
		}
		);		

		UpdateTime();
	}

	void UpdateTime()
	{		
		// m_Acc cycles 1, 2, 3, 0, so the note shows up to three dots. It is re-invoked every
		// second until the object is destroyed.
		m_Acc++;
		if(m_Acc > 3)
		{
			m_Acc = 0;
		}

		string NoteText = Localization.Get("DownloadRoleAudio");
		for(int Key = 0; Key < m_Acc; Key++)
		{
			NoteText += ".";
		}
		m_LoadingNoteText.text = NoteText;
		
		Invoke("UpdateTime", 1.0f);
	}

	void OnLoadBundlesToLocalFinished(int Result, float Progress)
	{
		// Only a Result of 1 with full progress schedules the close and clamps progress to 1. Any
		// other report only moves the slider.
		if(Result == 1 && Progress >= 1.0f)
		{
			Progress = 1.0f;
			Invoke("WaitLoadingFinish", 0.2f);
		}

		UpdateValue(Progress);
	}

	void UpdateValue(float Progress)
	{
		m_Slider.value = Progress;
		m_LoadingText.text = (Progress * 100).ToString("F2") + "%";
	}

	void WaitLoadingFinish()
	{
		UpdateValue(1.0f);
		Destroy(this.gameObject);                   
        CSUIsManager.s_SetChildList(this.gameObject, false);
		CSNotClickPanel.s_instance.SetVisible(false);
	}
}
