/*
 * Turns a touch on one of two on-screen paw pads into battle commands. Each pad registers itself
 * in a shared two-slot array and classifies the finger's position into a zone around the pad.
 * After a 0.05 s delay, the pad either sends its own command through CSCommandManager or sends the
 * combined state 5 for both pads. The combined command fires when one pad is in the centre zone
 * and the other is in the centre or outer zone. Releasing a pad resets the button highlights and
 * clears the player's block flag.
 */
using UnityEngine;

public class CSCatPawCommand : MonoBehaviour
{
	/// <summary>
	/// A, B and C are angle zones in the middle ring, M is the centre, O is the outer ring and N
	/// means no input; A to M also index m_Button.
	/// </summary>
	public enum AttackDirection {
		A,
		B,
		C,
		M,
		N,
		O,
	}
	
	public enum ButtonDirection {
		left,
		right,
		max,
	}
	
	[UnityEngine.SerializeField] ButtonDirection m_ButtonDirection;
	public  AttackDirection					    m_AttackDirection;
	[UnityEngine.SerializeField] UISprite	     m_Sprite;
	[UnityEngine.SerializeField] GameObject		 m_Controller;
	[UnityEngine.SerializeField] UISprite[]		 m_Button;
	/// <summary>
	/// Indexed by ButtonDirection, with slot 0 for left and slot 1 for right; both pads must have
	/// run Start before ConfirmPress reads the other slot.
	/// </summary>
	public	static CSCatPawCommand[]			 m_ButtonControl	= new CSCatPawCommand[2];
	
	void  Start(){
		m_ButtonControl[(int)m_ButtonDirection] = this;
	}

	void OnEnable()
	{
		m_AttackDirection = AttackDirection.N;
	}
	
	void OnPress(bool IsPress)
	{
		if (IsPress)
		{
			// Takes the most recently added touch as the one that pressed this pad.
			ChangePosition(Input.GetTouch(Input.touchCount - 1).position);
		}
		else
		{
			ReleaseButton();
			if (CSPlayerStateManager.s_instance.m_IsInBlock == true)
			{
				CSPlayerStateManager.s_instance.m_IsInBlock = false;
			}
		}
	}
	
	void ChangePosition(Vector3 position)
	{
		// Converts through the UI camera, then classifies the controller's local position, so
		// distances are measured from its parent's origin.
		Vector3 TempPosition = UICamera.currentCamera.ScreenToWorldPoint(position);
		TempPosition.z = 0;
		m_Controller.transform.position = TempPosition;
		CheckAttackDirection(m_Controller.transform.localPosition);
	}
	
	void CheckAttackDirection(Vector3 position)
	{
		// Zones by distance d against sprite width w: d >= 1.5w is O, d < 0.7w is M, 0.7w to 1.2w
		// is split by angle, and 1.2w to 1.5w keeps the previous value.
		if (Vector3.Distance(position,Vector3.zero) >= (m_Sprite.width * 1.5f))
		{
			m_AttackDirection = AttackDirection.O;
		}
		else if (Vector3.Distance(position,Vector3.zero) < (m_Sprite.width * 1.2f))
		{
			if (Vector3.Distance(position,Vector3.zero) < (m_Sprite.width * 0.7f))
			{
				m_AttackDirection = AttackDirection.M;
			}
			else
			{
				// The absolute slope picks the zone: k >= about 1.73 (over 60 degrees) is A, k <=
				// about 0.58 (under 30 degrees) is C, and anything between is B. With w = 100 and
				// position (30, 90), d is about 95 and k is 3, giving A; x = 0 gives an infinite
				// slope and also A.
				float k = position.y / position.x;
				k = Mathf.Abs(k);
				if (k >= Mathf.Tan(Mathf.PI / 3.0f))
				{
					m_AttackDirection = AttackDirection.A;
				}
				else if (k <= Mathf.Tan(Mathf.PI / 6.0f))
				{
					m_AttackDirection = AttackDirection.C;
				}
				else
				{
					m_AttackDirection = AttackDirection.B;
				}
			}
		}
		
		// Restarting the invoke means only the last classification within 0.05 s is confirmed,
		// which also gives the other pad time to register for the two-pad check.
		CancelInvoke("ConfirmPress");
		Invoke("ConfirmPress", 0.05f);
	}
	
	void ConfirmPress()
	{
		if (CheckBothPress())
		{
			if (CSPlayerStateManager.s_instance.m_IsInBlock == false)
			{
				m_ButtonControl[(int)ButtonDirection.left].PressButtonEffect(AttackDirection.M);
				m_ButtonControl[(int)ButtonDirection.right].PressButtonEffect(AttackDirection.M);
				CSCommandManager.OnSendChangeState(5);
			}
			// Both pads are cleared, so the other pad's pending ConfirmPress reaches PressButton
			// with N, which sends nothing.
			m_ButtonControl[(int)ButtonDirection.left].m_AttackDirection = AttackDirection.N;
			m_ButtonControl[(int)ButtonDirection.right].m_AttackDirection = AttackDirection.N;
		}
		else
		{
			PressButton(m_AttackDirection);
		}
		m_AttackDirection = AttackDirection.N;
	}
	
	bool CheckBothPress()
	{
		if (m_ButtonControl[(int)ButtonDirection.left].m_AttackDirection == AttackDirection.M)
		{
			if (m_ButtonControl[(int)ButtonDirection.right].m_AttackDirection == AttackDirection.M)
			{
				return true;
			}
			else if (m_ButtonControl[(int)ButtonDirection.right].m_AttackDirection == AttackDirection.O)
			{
				return true;
			}
		}
		
		if (m_ButtonControl[(int)ButtonDirection.right].m_AttackDirection == AttackDirection.M)
		{
			if (m_ButtonControl[(int)ButtonDirection.left].m_AttackDirection == AttackDirection.M)
			{
				return true;
			}
			else if (m_ButtonControl[(int)ButtonDirection.left].m_AttackDirection == AttackDirection.O)
			{
				return true;
			}
		}
		
		return false;
	}
	
	void PressButton(AttackDirection atk)
	{
		// O and N get no highlight and send no command.
		if (atk == AttackDirection.A || atk == AttackDirection.B || atk == AttackDirection.C || atk == AttackDirection.M)
		{
			PressButtonEffect(atk);
		}
		
		if (m_ButtonDirection == ButtonDirection.left)
		{
			switch (atk)
			{
			case AttackDirection.A:
				CSCommandManager.OnSendChangeState(4,CSGlobalScript.s_LeftDefaultParameter);
				break;
			case AttackDirection.B:
				CSCommandManager.OnSendChangeState(2,CSGlobalScript.s_LeftDefaultParameter);
				break;
			case AttackDirection.C:
				CSCommandManager.OnSendChangeState(3,CSGlobalScript.s_LeftDefaultParameter);
				break;
			case AttackDirection.M:    //blockCommand
				// The block command carries the opposite side's parameter, and the right pad
				// mirrors this.
				CSCommandManager.OnSendChangeState(6,CSGlobalScript.s_RightDefaultParameter);
				break;
			default:
				break;
			}
		}
		else if (m_ButtonDirection == ButtonDirection.right)
		{
			switch (atk)
			{
			case AttackDirection.A:
				CSCommandManager.OnSendChangeState(4,CSGlobalScript.s_RightDefaultParameter);
				break;
			case AttackDirection.B:
				CSCommandManager.OnSendChangeState(2,CSGlobalScript.s_RightDefaultParameter);
				break;
			case AttackDirection.C:
				CSCommandManager.OnSendChangeState(3,CSGlobalScript.s_RightDefaultParameter);
				break;
			case AttackDirection.M:    //blockCommand
				CSCommandManager.OnSendChangeState(6,CSGlobalScript.s_LeftDefaultParameter);
				break;
			default:
				
				break;
			}
		}
	}
	
	void PressButtonEffect(AttackDirection atk)
	{
		// Relies on A, B, C and M being 0 to 3, so m_Button needs at least four entries.
		m_Button[(int)atk].transform.localScale = Vector3.one * 1.2f;
	}
	
	void ReleaseButton()
	{
		for (int i = 0; i < m_Button.Length; i++)
		{
			m_Button[i].transform.localScale = Vector3.one;
		}
	}
}
