/*
 * Lays out a set of character portraits as a horizontal carousel that a touch drag can rotate.
 * SetCharactersData supplies the textures, enables the component and draws the resting layout.
 * After that, OnPress records where a touch starts, and Update passes the horizontal drag distance
 * to ChangeCharacterPosition every frame. On release, ResetCharacterPosition commits the whole
 * steps dragged and snaps back to rest. ChangeCharacterPosition assigns each portrait a slot
 * (centre, two on each side, or back) and sets its parent's position, scale, depth and grey tint,
 * blending by how far the drag sits between steps. Selection changes are reported to
 * CSUISelectCharacter.instance whenever it exists.
 */
using UnityEngine;

public class CSUISlideCharacterScript : MonoBehaviour 
{
	/// <summary>
	/// Spacing in local units between adjacent slots. A drag of this many half-screen pixels shifts
	/// the ring by one character.
	/// </summary>
	private float m_CharacterDistanceDelta = 110f;

	protected Camera m_Camera;
	
	private UITexture[] 	m_Characters;
	private	UITexture[]		m_CharactersBlackFronts;
	/// <summary>
	/// These three arrays run in parallel by index. The transforms are the textures' parents, and
	/// they are what gets moved and scaled.
	/// </summary>
	private Transform[]	m_CharacterTransforms;
	
	/// <summary>
	/// Horizontal drag distance last passed to ChangeCharacterPosition. ResetCharacterPosition
	/// converts it into whole steps.
	/// </summary>
	private float		m_CurrentMoveDelta = 0f;
	/// <summary>
	/// Accumulated slot offset. It starts as the negated chosen index and gains the whole steps of
	/// each committed drag.
	/// </summary>
	private int			m_CurrentLiftIndex = 0;
	private bool 		m_IsSpin = false;
	/// <summary>
	/// Slot shift last reported through TempSetSelectedCharacter, so that call fires only when the
	/// shift changes.
	/// </summary>
	private int			m_TempLiftIndex = 0;
		
	private const int MINIMUM_CHARACTER_COUNT = 6;
	
	#region Front & Back Color
	private const float m_ColorFront = 1f;
	/// <summary>
	/// Only the r channel of this grey serves as the target brightness when blending toward the
	/// back.
	/// </summary>
	private Color m_ColorBack = new Color(0.15f,0.15f,0.15f);
	private const float m_Color2ndFront = 0.7f;
	private const float m_Color3rdFront = 0.4f;
	#endregion Front & Back Color
	
	#region Front & Back Scale
	private const float m_ScaleFront = 1f;
	private const float m_Scale2ndFront = 0.75f;
	private const float m_Scale3rdFront = 0.5f;
	private const float m_ScaleBack = 0.5f;
	#endregion Front & Back Scale
		
	#region Black Color
	/// <summary>
	/// Brightness levels for the black-front overlay, used instead of the portrait's own tint when
	/// the portrait is nearly black.
	/// </summary>
	private const float m_BlackColorFront = 0.4f;
	private const float m_BlackColor2ndFront = 0.3f;
	private const float m_BlackColor3rdFront = 0.2f;
	#endregion Black Color
	
	private Vector3 		m_TouchStartPosition;
	
	void Awake()
	{
		// Keeps Update from running before SetCharactersData has filled the arrays;
		// SetCharactersData enables the component again.
		this.enabled = false;
	}

	void Start()
	{
		// Until a camera is found here, OnPress ignores every press.
		GameObject obj = GameObject.Find("Camera");
		m_Camera = obj.GetComponent<Camera>();
	}

	void Update () 
	{
		if( Input.touchCount > 0)
		{
			if( m_IsSpin == true)
			{
				Vector3 touch = m_Camera.ScreenToViewportPoint(Input.touches[0].position);
				// Viewport 0..1 is scaled by half the screen size, the same conversion OnPress
				// uses, so subtracting the start gives a drag distance. Only x is used downstream.
				Vector3 temppos = new Vector3( Screen.width * touch.x*0.5f, Screen.height * touch.y*0.5f, 0);
				temppos -= m_TouchStartPosition;
				ChangeCharacterPosition(temppos);
			}
		}
	}
	
	void OnClick()
	{
		// Plays the confirm sound, then calls SetSelectedCharacter with 0.
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		if( CSUISelectCharacter.instance != null)
			CSUISelectCharacter.instance.SetSelectedCharacter(0);
	}
	
	void OnPress( bool isPress)
	{
		if( m_Camera == null)
			return;
		// A press with no active touch never starts a spin. The else branch covers a release and
		// also a second press while already spinning, and both snap the ring.
		if( isPress && m_IsSpin == false)
		{
			if( Input.touchCount > 0)
			{
				Vector3 touch = m_Camera.ScreenToViewportPoint(Input.touches[0].position);

				m_TouchStartPosition = new Vector3( Screen.width * touch.x*0.5f, Screen.height * touch.y*0.5f, 0);

				m_IsSpin = true;
			}
		}
		else
		{
			if( m_IsSpin)
			{
				ResetCharacterPosition();
			}
			m_IsSpin = false;
		}
	}
	
	public void SetCharactersData(UITexture[] characters, int characterindex, UITexture[] characterBlackFronts)
	{
		m_CharactersBlackFronts = characterBlackFronts;
		// Returns before storing the characters, so earlier arrays and the enabled state stay as
		// they were.
		if( m_CharactersBlackFronts == null) return;
		m_Characters = characters;
		
		if( m_Characters != null)
		{
			m_CharacterTransforms = new Transform[m_Characters.Length];
			for(int i = 0; i < m_CharacterTransforms.Length; ++i)
			{
				m_CharacterTransforms[i] = m_Characters[i].transform.parent;
			}
			// Negated so that the slot formula index + i + lift gives 0 for i == characterindex
			// when there is no drag, which puts that character at the centre.
			m_CurrentLiftIndex = -characterindex;
			
			this.enabled = true;
			
			// Draws the resting layout with no drag offset.
			ChangeCharacterPosition(Vector3.zero);
		}
	}
		
	public void ChangeCharacterPosition( Vector3 changedistance)
	{
		m_CurrentMoveDelta = changedistance.x;
		float deltaposition = m_CurrentMoveDelta;
		// Example with x = 250 and 8 portraits: -2.27 truncates to -2, which wraps to 6, and
		// deltaposition becomes 250 → 140 → 30. The ring shows two steps of shift plus 30 units.
		int index = (int)(-m_CurrentMoveDelta / m_CharacterDistanceDelta);
		while(index < 0)
			index += m_CharacterTransforms.Length;
		while(index >= m_CharacterTransforms.Length)
			index -= m_CharacterTransforms.Length;

		// Brings the remainder into [-110, 110]; exactly ±110 is left unchanged.
		while(deltaposition > m_CharacterDistanceDelta)
			deltaposition -= m_CharacterDistanceDelta;
		
		while(deltaposition < -m_CharacterDistanceDelta)
			deltaposition += m_CharacterDistanceDelta;
		
		if( m_TempLiftIndex != index)
		{
			m_TempLiftIndex = index;
			if( CSUISelectCharacter.instance != null)
				CSUISelectCharacter.instance.TempSetSelectedCharacter( -m_TempLiftIndex);
		}
		
		for( int i = 0; i < m_CharacterTransforms.Length; ++i)
		{
			// Slot numbers: 0 is the centre, 1 and 2 step to the left, Length-1 and Length-2 step
			// to the right, and all others are at the back.
			int charanimindex = index + i + m_CurrentLiftIndex;
			
			while(charanimindex >= m_CharacterTransforms.Length)
				charanimindex -= m_CharacterTransforms.Length;
			while(charanimindex < 0)
				charanimindex += m_CharacterTransforms.Length;
			
			// Fraction of a step from 0 to 1 that drives every blend below. For example, at r =
			// 0.5 the centre scale is 0.875 and its brightness is 0.85.
			float r = Mathf.Abs(deltaposition)/m_CharacterDistanceDelta;

			
			switch( charanimindex)
			{
				case 0:
					m_CharacterTransforms[i].localPosition = new Vector3( deltaposition, 0, 0);
					m_Characters[i].depth = -2;
					m_CharacterTransforms[i].localScale = (1 - r*(0.75f - 0.5f))*Vector3.one;

					#region Front & Back Color
					// A nearly black portrait is treated as a silhouette. Its tint goes to the
					// overlay, drawn one depth above it, and the portrait's own colour is left
					// unchanged. Other portraits are never tinted below 0.15, so they cannot drift
					// under this threshold.
					if( m_Characters[i].color.r < 0.05 && m_Characters[i].color.g < 0.05 && m_Characters[i].color.b < 0.05)
					{
						m_CharactersBlackFronts[i].depth = -1;
						float fcolor = m_BlackColorFront + (m_BlackColor2ndFront - m_BlackColorFront)*r;
						m_CharactersBlackFronts[i].color = new Color(fcolor, fcolor, fcolor);
					}
					else
					{
						float fcolor = m_ColorFront + (m_Color2ndFront - m_ColorFront)*r;
						m_Characters[i].color = new Color( fcolor, fcolor, fcolor);
					}
					#endregion Front & Back Color
					break;
				case 1:
					m_CharacterTransforms[i].localPosition = -Vector3.right*m_CharacterDistanceDelta + new Vector3( deltaposition, 0, 0);
					m_Characters[i].depth = -4;
					// A positive drag moves this left neighbour toward the centre, so it grows
					// toward 1. A negative drag moves it outward, so it shrinks toward 0.5.
					if( deltaposition >=0)
						m_CharacterTransforms[i].localScale = (m_Scale2ndFront + (m_ScaleFront - m_Scale2ndFront)*r)*Vector3.one;
					else
						m_CharacterTransforms[i].localScale = (m_Scale2ndFront - (m_Scale2ndFront - m_Scale3rdFront)*r)*Vector3.one;
					
					
					#region Front & Back Color
					if( m_Characters[i].color.r < 0.05 && m_Characters[i].color.g < 0.05 && m_Characters[i].color.b < 0.05)
					{
						m_CharactersBlackFronts[i].depth = -3;
						float fcolor = m_BlackColor2ndFront;
						if( deltaposition >= 0)
							fcolor = m_BlackColor2ndFront + (m_BlackColorFront - m_BlackColor2ndFront)*r;
						else
							fcolor = m_BlackColor2ndFront + (m_BlackColor3rdFront - m_BlackColor2ndFront)*r;

						m_CharactersBlackFronts[i].color = new Color(fcolor, fcolor, fcolor);
					}
					else
					{
						float fcolor = m_Color2ndFront;
						if( deltaposition >= 0)
							fcolor = m_Color2ndFront + (m_ColorFront - m_Color2ndFront)*r;
						else
							fcolor = m_Color2ndFront + (m_Color3rdFront - m_Color2ndFront)*r;

						m_Characters[i].color = new Color( fcolor, fcolor, fcolor);
					}
					#endregion Front & Back Color
					break;
				case 2:
					// Both branches give -220 + |deltaposition|.
					if( deltaposition >= 0)
						m_CharacterTransforms[i].localPosition = -2*Vector3.right*m_CharacterDistanceDelta + new Vector3( deltaposition, 0, 0);
					else
						m_CharacterTransforms[i].localPosition = -2*Vector3.right*m_CharacterDistanceDelta - new Vector3( deltaposition, 0, 0);
					
					m_Characters[i].depth = -6;
					
					if( deltaposition >=0)
						m_CharacterTransforms[i].localScale = (m_Scale3rdFront + (m_Scale2ndFront - m_Scale3rdFront)*r)*Vector3.one;
					else
						m_CharacterTransforms[i].localScale = (m_Scale3rdFront + (m_ScaleBack - m_Scale3rdFront)*r)*Vector3.one;
					
					#region Front & Back Color
					if( m_Characters[i].color.r < 0.05 && m_Characters[i].color.g < 0.05 && m_Characters[i].color.b < 0.05)
					{
						m_CharactersBlackFronts[i].depth = -5;
						float fcolor = m_BlackColor3rdFront;
						if( deltaposition >= 0)
							fcolor = m_BlackColor3rdFront + (m_BlackColor2ndFront - m_BlackColor3rdFront)*r;
						else
							fcolor = m_BlackColor3rdFront + (m_ColorBack.r - m_BlackColor3rdFront)*r;

						m_CharactersBlackFronts[i].color = new Color(fcolor, fcolor, fcolor);
					}
					else
					{
						float fcolor = m_Color3rdFront;
						if( deltaposition >= 0)
							fcolor = m_Color3rdFront + (m_Color2ndFront - m_Color3rdFront)*r;
						else
							fcolor = m_Color3rdFront + (m_ColorBack.r - m_Color3rdFront)*r;

						m_Characters[i].color = new Color( fcolor, fcolor, fcolor);
					}
					#endregion Front & Back Color
					break;
				default:
					// Right-hand neighbour that mirrors slot 1, with the sign tests flipped.
					if(charanimindex == m_CharacterTransforms.Length - 1)
					{
						m_CharacterTransforms[i].localPosition = Vector3.right*m_CharacterDistanceDelta + new Vector3( deltaposition, 0, 0);
						m_Characters[i].depth = -4;
						if( deltaposition <=0)
							m_CharacterTransforms[i].localScale = (m_Scale2ndFront + (m_ScaleFront - m_Scale2ndFront)*r)*Vector3.one;
						else
							m_CharacterTransforms[i].localScale = (m_Scale2ndFront - (m_Scale2ndFront - m_Scale3rdFront)*r)*Vector3.one;
						
						#region Front & Back Color
						if( m_Characters[i].color.r < 0.05 && m_Characters[i].color.g < 0.05 && m_Characters[i].color.b < 0.05)
						{
							m_CharactersBlackFronts[i].depth = -3;

							float fcolor = m_BlackColor2ndFront;
							if( deltaposition <= 0)
								fcolor = m_BlackColor2ndFront + (m_BlackColorFront - m_BlackColor2ndFront)*r;
							else
								fcolor = m_BlackColor2ndFront + (m_BlackColor3rdFront - m_BlackColor2ndFront)*r;

							m_CharactersBlackFronts[i].color = new Color(fcolor, fcolor, fcolor);
						}
						else
						{
							float fcolor = m_Color2ndFront;
							if( deltaposition <= 0)
								fcolor = m_Color2ndFront + (m_ColorFront - m_Color2ndFront)*r;
							else
								fcolor = m_Color2ndFront + (m_Color3rdFront - m_Color2ndFront)*r;

							m_Characters[i].color = new Color( fcolor, fcolor, fcolor);
						}
						#endregion Front & Back Color
					}
					else if(charanimindex == m_CharacterTransforms.Length - 2)
					{
						// Both branches give 220 - |deltaposition|, mirroring slot 2.
						if( deltaposition >=0)
							m_CharacterTransforms[i].localPosition = 2*Vector3.right*m_CharacterDistanceDelta - new Vector3( deltaposition, 0, 0);
						else
							m_CharacterTransforms[i].localPosition = Vector3.right*2*m_CharacterDistanceDelta + new Vector3( deltaposition, 0, 0);
						
						m_Characters[i].depth = -6;
						if( deltaposition <=0)
							m_CharacterTransforms[i].localScale = (m_Scale3rdFront + (m_Scale2ndFront - m_Scale3rdFront)*r)*Vector3.one;
						else
							m_CharacterTransforms[i].localScale = (m_Scale3rdFront + (m_ScaleBack - m_Scale3rdFront)*r)*Vector3.one;
						
						#region Front & Back Color
						if( m_Characters[i].color.r < 0.05 && m_Characters[i].color.g < 0.05 && m_Characters[i].color.b < 0.05)
						{
							m_CharactersBlackFronts[i].depth = -5;

							float fcolor = m_BlackColor3rdFront;
							if( deltaposition <= 0)
								fcolor = m_BlackColor3rdFront + (m_BlackColor2ndFront - m_BlackColor3rdFront)*r;
							else
								fcolor = m_BlackColor3rdFront + (m_ColorBack.r - m_BlackColor3rdFront)*r;
							
							m_CharactersBlackFronts[i].color = new Color(fcolor, fcolor, fcolor);
						}
						else
						{
							float fcolor = m_Color3rdFront;
							if( deltaposition <= 0)
								fcolor = m_Color3rdFront + (m_Color2ndFront - m_Color3rdFront)*r;
							else
								fcolor = m_Color3rdFront + (m_ColorBack.r - m_Color3rdFront)*r;

							m_Characters[i].color = new Color( fcolor, fcolor, fcolor);

							
						}
						#endregion Front & Back Color
					}
					else
					{
						// With few portraits, the hidden ones sit near the centre, behind
						// everything at depth -8, and move against the drag at twice its rate.
						if(m_CharacterTransforms.Length <= 6)
						{
							// when the total number of roles is at most 6
							float realdelta = -deltaposition*2;
							m_CharacterTransforms[i].localPosition = Vector3.right * realdelta;
						}
						else
						{
							// With more portraits, the hidden ones spread out. For example, with 8
							// portraits the interval is 110/4 = 27.5, so i = 4 rests at -220 +
							// 2·27.5 = -165 and drifts by up to one interval with the drag.
							float indeterval = m_CharacterDistanceDelta / (m_CharacterTransforms.Length - 6 + 2);
							
							
							m_CharacterTransforms[i].localPosition = -2*Vector3.right*m_CharacterDistanceDelta + (i-2)*indeterval *Vector3.right;
							
							m_CharacterTransforms[i].localPosition = 	m_CharacterTransforms[i].localPosition + Vector3.right*(indeterval*(deltaposition/m_CharacterDistanceDelta));
							
						}
						m_Characters[i].depth = -8;
						m_CharacterTransforms[i].localScale = new Vector3(0.5f,0.5f);
						
						#region Front & Back Color
						if( m_Characters[i].color.r < 0.05 && m_Characters[i].color.g < 0.05 && m_Characters[i].color.b < 0.05)
						{
							m_CharactersBlackFronts[i].depth = -7;

							m_CharactersBlackFronts[i].color = m_ColorBack;
						}
						else
							m_Characters[i].color = m_ColorBack;
						#endregion Front & Back Color
					}
					break;
			}
		}
	}

	public void ResetCharacterPosition()
	{
		// Truncates toward zero, so a drag shorter than one step snaps back unchanged. For
		// example, -250 gives 2.
		int deltaindex = (int)(-m_CurrentMoveDelta / m_CharacterDistanceDelta);
		m_CurrentLiftIndex += deltaindex;
		
		// Redrawing at zero also returns m_TempLiftIndex to 0, reporting
		// TempSetSelectedCharacter(0) if it was different.
		ChangeCharacterPosition(Vector3.zero);
		
		// Commits the selection only when the ring actually moved at least one step.
		if( deltaindex != 0)
		{
			if( CSUISelectCharacter.instance != null)
				CSUISelectCharacter.instance.SetSelectedCharacter( -deltaindex);
		}
	}
	
	public void NextCharacter()
	{
		// +110 gives deltaindex -1, so the lift index drops by one and SetSelectedCharacter
		// receives 1.
		m_CurrentMoveDelta = m_CharacterDistanceDelta;
		ResetCharacterPosition();
	}
	
	public void PrevCharacter()
	{
		// -110 gives deltaindex 1, so the lift index rises by one and SetSelectedCharacter
		// receives -1.
		m_CurrentMoveDelta = -m_CharacterDistanceDelta;
		ResetCharacterPosition();
	}
}
