/*
 * Drives a wandering sprite along a diagonal road grid with a two-state machine. Start creates the
 * FSM and enters the move state, and Update ticks it with Do each frame. The move state's OnStay
 * calls Move, and the stop state's OnEnter calls Stop, which switches back to moving after five
 * seconds. ChangeDirectionOfTravel takes a road state and a turn point, picks a random open
 * direction other than straight back, or reverses and stops when none is open. While a turn point
 * is set, Move heads straight to it and, on arrival, applies the new heading's rotation and scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSActor : MonoBehaviour
{
	/// <summary>
	/// Created in Start, so it is null until Start has run.
	/// </summary>
	public CSFSM m_FSM { get; private set; }

	private CSActor_State_Stop m_StateStop;
	private CSActor_State_Move m_StateMove;

	public CSRoadState.DirectionType m_DirectionOfTravelType;
	public CSRoadState.DirectionOfTravel m_RoadStateOfTravel;

	/// <summary>
	/// Multiplies the base 0.5 scale in SetRotateAndScale.
	/// </summary>
	public float m_SizeRate = 1;

	[SerializeField]
	private float						m_MoveSpeed = 1;
	public float MoveSpeed
	{
		get
		{
			return m_MoveSpeed;
		}
	}

	private Transform m_TurnPositiion;
	/// <summary>
	/// Each candidate excludes the exact opposite of the current heading, so while heading LeftUp,
	/// RightDown is never picked. Example: heading LeftUp with LeftUp and RightUp open gives the
	/// list [LeftUp, RightUp], and Random.Range(0, 2) picks one. Sprite depth follows the chosen
	/// direction's ActorLayer. Rotation and scale change only when Move reaches a non-null turn
	/// point.
	/// </summary>
	public void ChangeDirectionOfTravel(CSRoadState _RoadState, Transform _TurnPositiion)
	{
		m_TurnPositiion = _TurnPositiion;

		List<CSRoadState.DirectionType> TempDirectionTypes = new List<CSRoadState.DirectionType>();
		if(_RoadState.GetDirectionOfTravel(CSRoadState.DirectionType.LeftUp).CanTravel && m_DirectionOfTravelType != CSRoadState.DirectionType.RightDown)
		{
			TempDirectionTypes.Add(CSRoadState.DirectionType.LeftUp);
		}
		if(_RoadState.GetDirectionOfTravel(CSRoadState.DirectionType.LeftDown).CanTravel && m_DirectionOfTravelType != CSRoadState.DirectionType.RightUp)
		{
			TempDirectionTypes.Add(CSRoadState.DirectionType.LeftDown);
		}
		if(_RoadState.GetDirectionOfTravel(CSRoadState.DirectionType.RightUp).CanTravel && m_DirectionOfTravelType != CSRoadState.DirectionType.LeftDown)
		{
			TempDirectionTypes.Add(CSRoadState.DirectionType.RightUp);
		}
		if(_RoadState.GetDirectionOfTravel(CSRoadState.DirectionType.RightDown).CanTravel && m_DirectionOfTravelType != CSRoadState.DirectionType.LeftUp)
		{
			TempDirectionTypes.Add(CSRoadState.DirectionType.RightDown);
		}
		if(TempDirectionTypes.Count > 0)
		{
			// The integer overload of Random.Range excludes its maximum, so the index is always
			// between 0 and Count - 1.
			int TempIndex = UnityEngine.Random.Range(0, TempDirectionTypes.Count);
			m_DirectionOfTravelType = TempDirectionTypes[TempIndex];
			m_RoadStateOfTravel = _RoadState.GetDirectionOfTravel(m_DirectionOfTravelType);

			m_SelfDepth.depth = m_RoadStateOfTravel.ActorLayer;
			return;
		}

		// No onward way is open: reverse to the opposite diagonal and enter the stop state, which
		// waits before moving again.
		if( m_DirectionOfTravelType == CSRoadState.DirectionType.LeftUp){
			
			m_DirectionOfTravelType = CSRoadState.DirectionType.RightDown;
			
		}else if( m_DirectionOfTravelType == CSRoadState.DirectionType.LeftDown){
			
			m_DirectionOfTravelType = CSRoadState.DirectionType.RightUp;
		
		}else if( m_DirectionOfTravelType == CSRoadState.DirectionType.RightUp){
			
			m_DirectionOfTravelType = CSRoadState.DirectionType.LeftDown;
			
		}else if( m_DirectionOfTravelType == CSRoadState.DirectionType.RightDown){
			
			m_DirectionOfTravelType = CSRoadState.DirectionType.LeftUp;
			
		}

		m_RoadStateOfTravel = _RoadState.GetDirectionOfTravel(m_DirectionOfTravelType);
		m_SelfDepth.depth = m_RoadStateOfTravel.ActorLayer;


		m_FSM.ChangeState(m_StateStop);
	}
	[SerializeField]
	private UnityEngine.Texture2D m_Texture;

	[SerializeField]
	private UITexture m_SelfDepth;

	void Start()
	{
		m_FSM = new CSFSM();
		
		// Both states are built before the first ChangeState so the FSM never gets a null state.
		m_StateStop = new CSActor_State_Stop(this);
		m_StateMove = new CSActor_State_Move(this);

		m_FSM.ChangeState(m_StateMove);

		SetRotateAndScale();

		m_SpriteAnimation.ChangeTexture(m_Texture);
	}

	void Update()
	{
		m_FSM.Do();

		DoCommand();
	}

	public void DoCommand()
	{

	}

	/// <summary>
	/// With no turn point, each frame lerps toward a point offset by (±10, ±5), which moves by that
	/// offset times deltaTime * 2 * speed. At 60 fps and speed 1 that is about (0.33, 0.17) local
	/// units per frame, keeping a 2:1 diagonal.
	/// </summary>
	public void Move()
	{
		if(m_TurnPositiion == null)
		{
			if(m_DirectionOfTravelType == CSRoadState.DirectionType.LeftUp)
			{
				
				transform.localPosition=Vector3.Lerp
					(transform.localPosition,
					 transform.localPosition
					 + new Vector3(-10, 5) ,
					 Time.deltaTime * 2 * m_MoveSpeed
					 );
				
			}
			if(m_DirectionOfTravelType == CSRoadState.DirectionType.LeftDown)
			{
				
				transform.localPosition=Vector3.Lerp
					(transform.localPosition,
					 transform.localPosition
					 + new Vector3(-10, -5) ,
					 Time.deltaTime * 2 * m_MoveSpeed
					 );
				
			}
			
			if(m_DirectionOfTravelType == CSRoadState.DirectionType.RightUp)
			{
				
				transform.localPosition=Vector3.Lerp
					(transform.localPosition,
					 transform.localPosition
					 + new Vector3(10, 5) ,
					 Time.deltaTime * 2 * m_MoveSpeed
					 );
				
			}
			if(m_DirectionOfTravelType == CSRoadState.DirectionType.RightDown)
			{
				
				transform.localPosition=Vector3.Lerp
					(transform.localPosition,
					 transform.localPosition
					 + new Vector3(10, -5) ,
					 Time.deltaTime * 2 * m_MoveSpeed
					 );
			}
		}
		else
		{
			// MoveTowards works in world space at 0.05 * speed units per second and returns the
			// target exactly once within one step, so the equality check ends the turn.
			transform.position = Vector3.MoveTowards(transform.position, m_TurnPositiion.position, Time.deltaTime * 0.05f * m_MoveSpeed);
			if(transform.position == m_TurnPositiion.position)
			{
				m_TurnPositiion = null;
				SetRotateAndScale();
		
			}
		}

	}

	public void Stop()
	{
		// Invoke calls WaitStop by name, so renaming that method would stop the actor from ever
		// resuming.
		Invoke("WaitStop", 5);
	}

	public void WaitStop()
	{
		m_FSM.ChangeState(m_StateMove);
	}

	/// <summary>
	/// Left headings keep positive x scale and right headings flip x to mirror the sprite. Up
	/// headings tilt by ±50 degrees and down ones stay level. Base scale is 0.5 * m_SizeRate, for
	/// example 0.75 at a rate of 1.5.
	/// </summary>
	public void SetRotateAndScale()
	{
		if(m_DirectionOfTravelType == CSRoadState.DirectionType.LeftUp)
		{
			
			m_SelfDepth.transform.localRotation = Quaternion.Euler(0, 0, -50);
			
			m_SelfDepth.transform.localScale = new Vector3(0.5f * m_SizeRate, 0.5f* m_SizeRate, 0.5f * m_SizeRate);
		}
		if(m_DirectionOfTravelType == CSRoadState.DirectionType.LeftDown)
		{
			
			m_SelfDepth.transform.localRotation = Quaternion.Euler(0, 0, 0);
			
			m_SelfDepth.transform.localScale = new Vector3(0.5f* m_SizeRate, 0.5f* m_SizeRate, 0.5f* m_SizeRate);
		}
		
		if(m_DirectionOfTravelType == CSRoadState.DirectionType.RightUp)
		{
			
			m_SelfDepth.transform.localRotation = Quaternion.Euler(0, 0, 50);
			
			m_SelfDepth.transform.localScale = new Vector3(-0.5f* m_SizeRate, 0.5f* m_SizeRate, 0.5f* m_SizeRate);
		}
		if(m_DirectionOfTravelType == CSRoadState.DirectionType.RightDown)
		{
			
			m_SelfDepth.transform.localRotation = Quaternion.Euler(0, 0, 0);
			
			m_SelfDepth.transform.localScale = new Vector3(-0.5f* m_SizeRate, 0.5f* m_SizeRate, 0.5f* m_SizeRate);
		}
	}
	[SerializeField]
	private CSSpriteAnimation m_SpriteAnimation;
}

/// <summary>
/// Base state with empty hooks; each subclass holds its actor and overrides the hooks it needs.
/// </summary>
public class CSActor_State
{
	public CSActor m_Actor;

	public virtual void OnEnter()
	{
		
	}
	
	public virtual void OnStay()
	{
		
	}
	
	public virtual void OnExit()
	{
		
	}
	
}

public class CSActor_State_Move : CSActor_State
{
	public CSActor_State_Move(CSActor actor)
	{
		m_Actor = actor;
	}
	
	public override void OnEnter()
	{
	}
	
	public override void OnStay()
	{
		m_Actor.Move();
	}
	
	public override void OnExit()
	{
	}
}

/// <summary>
/// OnStay does nothing here, so the actor stays put until WaitStop switches it back to moving.
/// </summary>
public class CSActor_State_Stop : CSActor_State
{
	public CSActor_State_Stop(CSActor actor)
	{
		m_Actor = actor;
	}
	
	public override void OnEnter()
	{
		m_Actor.Stop();
	}
	
	public override void OnStay()
	{
	}
	
	public override void OnExit()
	{
	}
}
