/*
 * Turns a press-and-drag on an on-screen joystick into player commands. While pressed, Update
 * moves the knob to the pointer each frame and CheckAttackDirection maps the knob offset to a
 * state command sent through CSCommandManager or to a skill use. On release the knob snaps back to
 * centre. m_IsPress and m_IsUse carry state between frames, and the shared CSPlayerStateManager
 * block flag is read and cleared here.
 */
using UnityEngine;

public class CSRockerCommand : MonoBehaviour {
	public enum RockerDirection
	{
		left	= 0,
		right	= 1
	}

	public enum AttackDirection
	{
		left	= 0,
		right	= 1,
		top		= 2,
		bottom	= 3
	}
	
	[SerializeField] RockerDirection m_RockerDirection = RockerDirection.left;
	[SerializeField] UISprite m_Sprite = null;
	[SerializeField] GameObject m_Controller = null;

	bool m_IsPress = false;
	/// <summary>
	/// Set when the last check sent a movement, duck, skill or block command, and cleared in the
	/// dead zone; on release an Idle command is only sent while it is false.
	/// </summary>
	bool m_IsUse = false;

	void Update () 
	{
		if(m_IsPress)
			ChangePosition(Input.mousePosition);
	}

	void OnPress(bool IsPress)
	{
		m_IsPress = IsPress;
		if(!m_IsPress)
		{
			// The knob is recentred before the check, so the check sees a zero offset and lands in
			// the dead zone, sending Idle unless two or more touches are down.
			m_Controller.transform.localPosition = Vector3.zero;
			
			if(!m_IsUse)
				CheckAttackDirection(m_Controller.transform.localPosition);

			if(CSPlayerStateManager.s_instance.m_IsInBlock)
				CSPlayerStateManager.s_instance.m_IsInBlock = false;
		}
	}

	public void RemovePress()
	{
		m_IsPress = false;
		m_Controller.transform.localPosition = Vector3.zero;
	}

	void ChangePosition(Vector3 position)
	{
		// In state index 5 the knob stays put, but the direction is still rechecked every frame
		// from its last offset.
		if(CSPlayerStateManager.s_instance.CurrentStateIndex != 5)
		{
			Vector3 targetPos = UICamera.currentCamera.ScreenToWorldPoint(position);
			targetPos.z = 0;
			
			m_Controller.transform.position = targetPos;
			// Keeps the knob within 0.35 of the sprite width from centre; for a width of 200 that
			// is a radius of 70.
			m_Controller.transform.localPosition = Vector3.ClampMagnitude(m_Controller.transform.localPosition,m_Sprite.width * 0.35f);
		}
		
		CheckAttackDirection(m_Controller.transform.localPosition);
		
	}

	void CheckAttackDirection(Vector3 position)
	{
			if( Input.touchCount > 1)
			{
				if(!CSPlayerStateManager.s_instance.m_IsInBlock )
				{
					CSCommandManager.OnSendChangeState((int)PlayerState.Block_Idle,null);
					m_Controller.transform.localPosition = Vector3.zero;
				}
				
				m_IsUse = true;
				return;
			}

			// The dead zone radius is 0.2 of the sprite width, 40 for a width of 200. Idle is only
			// sent when not pressed, so holding the knob near centre sends nothing.
			if(Vector3.Distance(position,Vector3.zero) < m_Sprite.width * 0.2f)
			{
				if(m_RockerDirection == RockerDirection.left)
				{
					if(!m_IsPress)
						CSCommandManager.OnSendChangeState((int)PlayerState.Idle,CSGlobalScript.s_LeftDefaultParameter);
				}
				else if(m_RockerDirection == RockerDirection.right)
				{
					if(!m_IsPress)
						CSCommandManager.OnSendChangeState((int)PlayerState.Idle,CSGlobalScript.s_RightDefaultParameter);
				}

				m_IsUse = false;
				return;
				
			}
			
			
			
			float positionY = position.y;
			float positionX = position.x;	

			// The slope of the offset picks the axis, and a slope within -1..1 means mostly
			// horizontal. When x is 0 and y is not, the float division gives an infinity, so the
			// vertical branch is taken; x and y both 0 never reach here because of the dead zone.
			float direction = positionY / positionX;				
			
			if(direction >= -1.0f && direction <= 1.0f)
			{
				// Left of centre, a left stick moves forward and a right stick moves backward;
				// right of centre mirrors this with the other default parameter.
				if(positionX < 0)
				{
					if(m_RockerDirection == RockerDirection.left)
					{
						CSCommandManager.OnSendChangeState((int)PlayerState.MoveForward,CSGlobalScript.s_RightDefaultParameter);
					}
					else if(m_RockerDirection == RockerDirection.right)
					{
						CSCommandManager.OnSendChangeState((int)PlayerState.MoveBackward,CSGlobalScript.s_RightDefaultParameter);
					}

					m_IsUse = true;
					return;
				}
				
				
				if(m_RockerDirection == RockerDirection.left)
				{
					CSCommandManager.OnSendChangeState((int)PlayerState.MoveBackward,CSGlobalScript.s_LeftDefaultParameter);
				}
				else if(m_RockerDirection == RockerDirection.right)
				{
					CSCommandManager.OnSendChangeState((int)PlayerState.MoveForward,CSGlobalScript.s_LeftDefaultParameter);
				}					

				m_IsUse = true;
				return;					
			}
			{
				if(positionY > 0)
				{
					if(m_RockerDirection == RockerDirection.left)
					{
						CSCommandManager.OnSendChangeState((int)PlayerState.DuckOnly,CSGlobalScript.s_LeftDefaultParameter);
					}
					else if(m_RockerDirection == RockerDirection.right)
					{
						CSCommandManager.OnSendChangeState((int)PlayerState.DuckOnly,CSGlobalScript.s_RightDefaultParameter);
					}

					m_IsUse = true;
					return;
				}
				
				if(m_RockerDirection == RockerDirection.left)
				{
					if(CSInterfaceGame.s_Skill.CheckUseSkill(0))
						CSInterfaceGame.s_Skill.Use(0);
				}
				else if(m_RockerDirection == RockerDirection.right)
				{
					if(CSInterfaceGame.s_Skill.CheckUseSkill(1))
						CSInterfaceGame.s_Skill.Use(1);
				}

				m_IsUse = true;	
			}
	}
}
