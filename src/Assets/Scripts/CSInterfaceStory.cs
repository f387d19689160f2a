/*
 * Plays a scripted story sequence. The static Show stores a chapter's story entries and end
 * callback in static fields and loads the story interface, or runs the callback at once when no
 * story applies. The loaded instance waits for the map interface. It then steps through the
 * entries, each setting a CG image, voiced dialogue typed out over time, and up to three role
 * portraits with the speaker highlighted. m_ShowState steers clicks: 2 while typing, 3 once the
 * line is complete, 1 after ShowEnd.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;

public class CSInterfaceStory : MonoBehaviour {

	private static ArrayList s_AllData;

	private CSDatabase.StoryItem m_NowData = null;

	private int m_NowIndex = 0;

	private static Action s_EndCallback = null;

	private string m_TempText = "";

	private int m_TextIndex = 0;

	private float m_TextSpeed = 20.0f;

	private float m_TextAccTime = 0.0f;

	private int m_ShowState = 0;

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private GameObject m_Object;

	[SerializeField]
	private CSTexture m_TextureCG = null;

	[SerializeField]
	private CSTexture m_TextureRoleR = null;

	[SerializeField]
	private CSTexture m_TextureRoleL = null;

	[SerializeField]
	private CSTexture m_TextureRoleM = null;

	[SerializeField]
	private CSTexture m_TextureFaceR = null;

	[SerializeField]
	private CSTexture m_TextureFaceL = null;

	[SerializeField]
	private CSTexture m_TextureFaceM = null;

	[SerializeField]
	private GameObject m_NameObject = null;

	[SerializeField]
	private UILabel m_TalkName = null;

	[SerializeField]
	private GameObject m_TalkObject = null;

	[SerializeField]
	private UILabel m_TalkText = null;

	/// <summary>
	/// Start records the left and right portrait positions; SetRoleTexture offsets roles from
	/// these, so offsets never pile up across entries.
	/// </summary>
	private Vector3 m_InitPosL;

	private Vector3 m_InitPosR;

	[SerializeField]
	private Color m_BlackColor;

	[SerializeField]
	private int m_Depth_Init = 0;

	[SerializeField]
	private int m_Depth_Talk = 0;

	[SerializeField]
	private GameObject m_Arrow;

	//-------------------------------------------------

	public static void Show(int ChapterID, int ShowTime, Action EndCallback = null)
	{
		CSDatabase.ChapterInfo ChapterData = CSDatabase.instance.GetChapterInfoById(ChapterID);

		// Plays only when the scene's story flag is set, the chapter type is Dream or Noraml, and
		// story data exists for this ShowTime; every other path reaches the immediate callback.
		if (CSSceneManager.s_instance.m_IsStory)
		{
			if (ChapterData.m_Type == CSDatabase.CSChapterType.Dream ||
			    ChapterData.m_Type == CSDatabase.CSChapterType.Noraml)
			{
				s_AllData = CSDatabase.instance.GetStoryByID(ShowTime, ChapterID);
				if (s_AllData != null)
				{
					s_EndCallback = EndCallback;

					CSUIsManager.s_LoadChildUI("InterfaceStory");

					return;
				}
			}
		}

		if (EndCallback != null)
		{
			EndCallback();
		}
	}

	private void Start()
	{
		m_Object.SetActive(false);

		m_NowIndex = 0;

		m_InitPosL = m_TextureRoleL.transform.localPosition;
		m_InitPosR = m_TextureRoleR.transform.localPosition;

		m_Panel.alpha = 0;

		WaitShow();
	}

	private void OnDestroy()
	{
		// Voice playback is stopped on destroy, except while the application is quitting.
		if(!CSGameApplication.isQuitting)
		{
			CSRoleAudio.s_instance.Stop();
		}
	}

	/// <summary>
	/// Retries every 0.2 seconds until CSInterfaceMapGeneral.s_instance exists, so the first entry
	/// appears only after the map interface is up.
	/// </summary>
	private void WaitShow()
	{
		if (CSInterfaceMapGeneral.s_instance == null)
		{
			Invoke("WaitShow", 0.2f);
			return;
		}

		Show();
	}

	private void Show()
	{
		if (s_AllData != null)
		{
			if (m_NowIndex == 0)
			{
				CSUIsManager.s_PanelEffect(m_Panel);
			}
		
			if (m_NowIndex >= s_AllData.Count)
			{
				ShowEnd();
				return;
			}

			m_Object.SetActive(true);

			m_NowData = s_AllData[m_NowIndex] as CSDatabase.StoryItem;

			// The index advances before drawing, so the next Show fetches the following entry, and
			// a call after the last entry ends the sequence.
			m_NowIndex++;
	
			ShowCG();

			ShowTalk();

			SetRoleNameAndPic();
		}
	}

	public void ShowEnd ()
	{
		if (s_AllData != null)
		{
			// Cleared before the callback runs, so a repeated ShowEnd skips both the callback and
			// the close effect; CloseFinish destroys the object once the closing effect ends.
			s_AllData = null;

			if (s_EndCallback != null)
			{
				s_EndCallback();
			}

			s_EndCallback = null;

			CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
		}

		m_ShowState = 1;
	}

	public void CloseFinish()
	{
		Destroy(gameObject);

		CSUIsManager.s_SetChildList(gameObject, false);
	}

	private void ShowCG()
	{
		// An empty CG key hides the image; otherwise it loads from Texture/CG and fades in when
		// SetTexture returns false.
		if (m_NowData.m_CG != string.Empty)
		{
			if (!m_TextureCG.SetTexture(m_NowData.m_CG, "Texture/CG"))
			{
				AlphaTexture(m_TextureCG);
			}

			m_TextureCG.gameObject.SetActive(true);
		}
		else
		{
			m_TextureCG.gameObject.SetActive(false);
		}
	}

	private void ShowTalk()
	{
		m_TextIndex = 0;
		m_TextAccTime = 0.0f;

		m_TalkText.text = string.Empty;
		m_Arrow.SetActive(false);

		// Voice uses the role audio key when one is given, else the talk key alone; an empty talk
		// key skips typing and goes straight to state 3.
		if (m_NowData.m_RoleAudio != string.Empty)
		{
			Debug.Log(m_NowData.m_Talk + " " + m_NowData.m_RoleAudio);
			CSRoleAudio.s_instance.PlayRoleAudio(m_NowData.m_Talk, m_NowData.m_RoleAudio);
		}
		else
		{
			CSRoleAudio.s_instance.PlayAudio(m_NowData.m_Talk);
		}

		if (m_NowData.m_Talk != string.Empty)
		{
			m_TalkObject.SetActive(true);
			m_TempText = CSLocalization.Get(m_NowData.m_Talk);
			m_ShowState = 2;
		}
		else
		{
			m_TalkObject.SetActive(false);
			m_ShowState = 3;
		}
	}

	/// <summary>
	/// Brings the speaker's role and face above the others at full color and returns the role's
	/// local x, which SetRoleNameAndPic adds to the name label.
	/// </summary>
	private float SetTalkRoleTexture(CSTexture TextureData, CSTexture FaceData)
	{
		TextureData.m_Texture.color = Color.white;
		TextureData.m_Texture.depth = m_Depth_Talk;

		FaceData.m_Texture.color = Color.white;
		FaceData.m_Texture.depth = m_Depth_Talk + 1;

		return TextureData.transform.localPosition.x;
	}

	private void SetRoleNameAndPic()
	{
		if (m_NowData == null) 
		{
			return;
		}

		// Slots 1, 2, 3 are left, middle and right, matching m_TalkRole; each is first darkened at
		// the idle depth. A filled middle slot, handled after the left, writes the name label x
		// last.
		SetRoleTexture(1, m_TextureRoleL, m_NowData.m_RoleL, m_TextureFaceL, m_NowData.m_FaceL);
		SetRoleTexture(2, m_TextureRoleM, m_NowData.m_RoleM, m_TextureFaceM, m_NowData.m_FaceM);
		SetRoleTexture(3, m_TextureRoleR, m_NowData.m_RoleR, m_TextureFaceR, m_NowData.m_FaceR);

		if (m_NowData.m_TalkRole == 0)
		{
			m_NameObject.SetActive(false);
		}
		else
		{
			float Offset = 0.0f;
			string RoleID = string.Empty;

			if (m_NowData.m_TalkRole == 1)
			{
				Offset = SetTalkRoleTexture(m_TextureRoleL, m_TextureFaceL);
				RoleID = m_NowData.m_RoleL;
			}
			else if (m_NowData.m_TalkRole == 2)
			{
				Offset = SetTalkRoleTexture(m_TextureRoleM, m_TextureFaceM);
				RoleID = m_NowData.m_RoleM;
			}
			else if (m_NowData.m_TalkRole == 3)
			{
				Offset = SetTalkRoleTexture(m_TextureRoleR, m_TextureFaceR);
				RoleID = m_NowData.m_RoleR;
			}

			if (RoleID != string.Empty)
			{
				m_NameObject.SetActive(true);
				// Example: left speaker, m_InitPosL.x of -300 and role offset x of 20. The role
				// sits at -320 and the label was set to 20, so the label ends at 20 + -320 = -300.
				m_NameObject.transform.localPosition = new Vector3(m_NameObject.transform.localPosition.x + Offset,
				                                                   m_NameObject.transform.localPosition.y,
				                                                   m_NameObject.transform.localPosition.z);

				CSDatabase.RoleInfo info = CSDatabase.instance.GetRoleInfoById(RoleID);
				
				if (info != null)
				{
					m_TalkName.text = info.m_name;
				}
			}
			else
			{
				m_NameObject.SetActive(false);
				m_TalkName.text = string.Empty;
			}
		}
	}

	private void AlphaTexture(CSTexture TextureData)
	{
		HOTween.Kill(TextureData.m_Texture);

		TextureData.m_Texture.alpha = 0;

		TweenParms tp = new TweenParms();
		tp.AutoKill(true);
		tp.Prop("alpha", 1);

		HOTween.To(TextureData.m_Texture, 0.3f, tp);
	}

	private void SetRoleTexture (int FaceDir, CSTexture RoleTexture, string RoleID, CSTexture FaceTexture, string FaceName)
	{
		if (RoleID == string.Empty)
		{
			RoleTexture.gameObject.SetActive(false);
			FaceTexture.gameObject.SetActive(false);
			return;
		}

		RoleTexture.gameObject.SetActive(true);
		FaceTexture.gameObject.SetActive(true);

		RoleTexture.m_Texture.color = m_BlackColor;
		RoleTexture.m_Texture.depth = m_Depth_Init;
		
		FaceTexture.m_Texture.color = m_BlackColor;
		FaceTexture.m_Texture.depth = m_Depth_Init + 1;

		CSRoleSettingData.CSRoleData roleData = CSRoleSettingData.GetRoleDataByID(RoleID);

		if (roleData != null)
		{
			Vector3 theScale = RoleTexture.gameObject.transform.localScale;

			// Slots 0 and 2 never mirror; slots 1 and 3 flip horizontally when the slot number
			// equals the role's m_FaceDir.
			switch (FaceDir)
			{
			case 0:
			case 2:
				theScale.x = 1.0f;
				break;

			default:
				if (FaceDir == roleData.m_FaceDir)
				{
					theScale.x = -1.0f;
				}
				else
				{
					theScale.x = 1.0f;
				}
				break;
			}

			switch (FaceDir)
			{
			case 1:
				// The left slot negates the offset x and the right slot adds it; the label gets
				// the opposite sign, so adding the role x later cancels it.
				RoleTexture.transform.localPosition = m_InitPosL + new Vector3(-roleData.m_OffsetPos.x, roleData.m_OffsetPos.y);

				if (m_NowData.m_TalkRole == FaceDir)
				{
					m_NameObject.transform.localPosition = new Vector3(roleData.m_OffsetPos.x, m_NameObject.transform.localPosition.y, m_NameObject.transform.localPosition.z);
				}

				break;

			case 3:
				RoleTexture.transform.localPosition = m_InitPosR + new Vector3(roleData.m_OffsetPos.x, roleData.m_OffsetPos.y);

				if (m_NowData.m_TalkRole == FaceDir)
				{
					m_NameObject.transform.localPosition = new Vector3(-roleData.m_OffsetPos.x, m_NameObject.transform.localPosition.y, m_NameObject.transform.localPosition.z);
				}

				break;

			default:
				m_NameObject.transform.localPosition = new Vector3(0, m_NameObject.transform.localPosition.y, m_NameObject.transform.localPosition.z);
				break;
			}

			FaceTexture.transform.localPosition = new Vector3(roleData.m_FaceOffset.x, roleData.m_FaceOffset.y);
			
			FaceTexture.m_Texture.width = (int)roleData.m_FaceSize.x;
			FaceTexture.m_Texture.height = (int)roleData.m_FaceSize.y;

			RoleTexture.gameObject.transform.localScale = theScale;

			RoleTexture.m_Texture.width = (int)roleData.m_RoleSize.x;
			RoleTexture.m_Texture.height = (int)roleData.m_RoleSize.y;
			
			if (string.IsNullOrEmpty(FaceName))
			{
				FaceName = roleData.m_FaceDefault;
			}
			
			bool isLoadFail = RoleTexture.SetTexture("Role_Normal", "Texture/Character/" + RoleID);
			FaceTexture.SetTexture(FaceName, "Texture/Character/Face");

			// Role and face fade in together only when the role's SetTexture returns false.
			if (!isLoadFail)
			{
				AlphaTexture(RoleTexture);
				AlphaTexture(FaceTexture);
			}
		}
		else
		{
			RoleTexture.Clear();
			FaceTexture.Clear();
		}
	}

	private void FixedUpdate()
	{
		if (m_TalkText == null) 
		{
			return;
		}

		if (m_ShowState == 2)
		{
			m_TextAccTime += Time.deltaTime;
		
			// At 20 characters per second, 0.1 s gives index 2. Nothing is added until the index
			// passes the shown length. The loop then appends one character and sets m_TextIndex to
			// that position, which ends the loop, so each call adds at most one character.
			m_TextIndex = (int)(m_TextAccTime * m_TextSpeed);

			if (m_TextIndex <= m_TalkText.text.Length)
			{
				return;
			}

			for (int count = m_TalkText.text.Length; count <= m_TextIndex; count++)
			{
				if (count < m_TempText.Length)
				{
					m_TalkText.text += m_TempText[count].ToString();

				m_TextIndex = count;
				}
				else
				{
					ShowTextEnd();
					return;
				}
			}
		}
	}

	private void ShowTextEnd()
	{
		m_ShowState = 3;
		m_TalkText.text = m_TempText;
		m_Arrow.SetActive(true);
	}

	/// <summary>
	/// A click while typing completes the line, a click on a complete line shows the next entry,
	/// and any other state ignores it.
	/// </summary>
	private void ClickNext()
	{
		if (m_ShowState == 3)
		{
			Show();
		}
		else if (m_ShowState == 2)
		{
			ShowTextEnd();
		}
	}
}
