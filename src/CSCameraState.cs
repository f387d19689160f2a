/*
 * Drives the battle camera's timed effects and the game's time-scale ramps from one per-frame
 * loop. A caller starts an effect with one of the On methods, which sets an enable flag, a target
 * and a callback. Update then advances each active effect using unscaled time multiplied by
 * CSGameManager.s_TimeSpeed. When an effect finishes, Update clears its flag and fires its
 * callback. Zooms and shake switch the Animator off while they run, and the shared CameraState
 * decides whether a new shake or zoom request is accepted.
 */
using UnityEngine;
using System.Collections;

public class CSCameraState : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null once this component has been destroyed.
	/// </summary>
	public static CSCameraState s_instance = null;
	public  CAMERA_STATE	m_CameraState;
	public CAMERA_STATE		CameraState{set{m_CameraState	= value;}get{return m_CameraState	;}}
	public Animator			m_Animator;
	public Camera			m_SelfCamera;
	public Transform		m_TargetPos;
	/// <summary>
	/// Local position captured when a shake starts; every shake frame offsets from it, and the end
	/// of the shake restores it.
	/// </summary>
	private Vector3			m_CameraPos;
	/// <summary>
	/// Resting field of view captured by init; zoom-out moves back to it.
	/// </summary>
	private float			m_CameraFieldOfView;
	public  string			m_RecordCameraName;
	/// <summary>
	/// Plays a camera animation only if the name is in the list built in Awake and an Animator is
	/// assigned; any other name leaves m_RecordCameraName and the Animator unchanged.
	/// </summary>
	public  string			CameraAnimatorState{
		
		set
		{
			if(CheckCameraAnimator(value) == true){
				if(m_Animator == null){}
				else{
					m_RecordCameraName		= value;
					m_Animator.enabled		= true;
					m_Animator.Play(Animator.StringToHash(m_RecordCameraName));
				}
			}
		}
		get{	return m_RecordCameraName;							}
	}

	/// <summary>
	/// Toggles the whole camera GameObject, not only the Camera component.
	/// </summary>
	public bool				SetSceneCameraEnable {set{m_SelfCamera.transform.gameObject.SetActive(value);}}
	private bool			SetCameraAnimatorEnable{set{m_Animator.enabled = value;}}

	/* SlowMotion */
	private bool			 m_SlowMotionEnable;
	/// <summary>
	/// Value handed to TimeScaleController each frame while slow motion recovers; it starts at 0.1
	/// and ends at 1.0.
	/// </summary>
	private float			 m_SlowMotionTimer;


	/* Shake */
	public	bool			 m_ShakeEnable ;
	public	float			 m_ShakeValue  ;
	public	float			 m_ShakeTimer  ;
	System.Action			 m_ShakeCallback ;

	/* Zoom In */
	private bool			 m_ZoomInEnable;
	private float			 m_ZoomInFieldOfView;
	System.Action			 m_ZoomInCallback ;

	/* Zoom Out */
	private bool			 m_ZoomOutEnable;
	System.Action			 m_ZoomOutCallback ;

	/*TimeToSlow*/
	private bool			 m_TimeToSlowEnable;
	/// <summary>
	/// Normalized time scale (current scale divided by s_TimeSpeed) that ramps down to a floor of
	/// 0.0001.
	/// </summary>
	private float			 m_TimeToSlowTime;
	System.Action			 m_TimeToSlowCallback ;
	
	/*TimeToFast*/
	private bool			 m_TimeToFastEnable;
	/// <summary>
	/// True selects the linear ramp in Update; false selects the three-stage curve.
	/// </summary>
	private bool			 m_TimeToFastLine;
	private float			 m_TimeToFastTime;
	System.Action			 m_TimeToFastCallback;

	/// <summary>
	/// Names accepted by CameraAnimatorState, checked by a linear string comparison.
	/// </summary>
	System.Collections.ArrayList m_CameraAnimation;

	void Awake()
	{
		s_instance = this;
		/* BAPovCamera Setting */
		BAPovCamera.Attach(this);
		
		m_CameraAnimation = new System.Collections.ArrayList();
		
		m_CameraAnimation.Add("Camera_Battle02");
		m_CameraAnimation.Add("Camera_Enemy_Down1"); 
		m_CameraAnimation.Add("Camera_Enemy_Down2");
		m_CameraAnimation.Add("Camera_Player_Down_B1"); 
		m_CameraAnimation.Add("Camera_Player_Down_B2");
		m_CameraAnimation.Add("Camera_Player_Down_B3");
		m_CameraAnimation.Add("Camera_Player_Down_B3End");
		m_CameraAnimation.Add("Camera_Player_Down_C1"); 
		m_CameraAnimation.Add("Camera_Player_Down_C2");
		m_CameraAnimation.Add("Camera_Player_Down_C3");
		m_CameraAnimation.Add("Camera_Player_Down_C3End");
		m_CameraAnimation.Add("Camera_Player_Win");
		m_CameraAnimation.Add("Camera_Skill01_Enemy");
		m_CameraAnimation.Add("Camera_Skill01_Player");
		m_CameraAnimation.Add("Camera_Skill02_Enemy");
		m_CameraAnimation.Add("Camera_Skill02_Player");
		m_CameraAnimation.Add("Camera_Skill03_Enemy");
		m_CameraAnimation.Add("Camera_Skill03_Player");
		m_CameraAnimation.Add("Camera_Skill04_Enemy");
		m_CameraAnimation.Add("Camera_Skill04_Player");
		m_CameraAnimation.Add("Camera_Skill05_Enemy");
		m_CameraAnimation.Add("Camera_Skill05_Player");
		m_CameraAnimation.Add("Camera_Skill07_Enemy");
		m_CameraAnimation.Add("Camera_Skill07_Player");
		m_CameraAnimation.Add("Camera_Skill08_Enemy");
		m_CameraAnimation.Add("Camera_Skill08_Player");
		m_CameraAnimation.Add("Camera_Skill09_Enemy");
		m_CameraAnimation.Add("Camera_Skill09_Player");
		m_CameraAnimation.Add("Camera_Skill10_Enemy");
		m_CameraAnimation.Add("Camera_Skill10_Player");
		m_CameraAnimation.Add("Camera_Skill12_Enemy");
		m_CameraAnimation.Add("Camera_Skill12_Player");
		m_CameraAnimation.Add("Camera_Skill51_Enemy");
		m_CameraAnimation.Add("Camera_Skill51_Player");
		m_CameraAnimation.Add("Camera_StartGame");
		m_CameraAnimation.Add("Camera_InterMission");

		
	}

	void Start()
	{		
		// Reparents under the character manager when one exists, then hides the camera until
		// something enables it through SetSceneCameraEnable.
		if(CSCharManager.instance != null){
			transform.parent = CSCharManager.instance.transform;
		}
		
		SetSceneCameraEnable = false;
	}

	private bool CheckCameraAnimator(string name)
	{
		foreach(object Temp in m_CameraAnimation)
		{
			if((string)Temp == name)
			{
				return true;
			}
		}
		return false;
	}

	public void init()
	{
		// Resets shake, zoom and slow-motion state but leaves the time-to-slow and time-to-fast
		// ramps running. The current field of view becomes the zoom-out target, so calling init
		// while zoomed in makes that zoom the new resting view.
		CameraState			= CAMERA_STATE.NOTHING;
		m_SlowMotionEnable	= false				  ;
		m_SlowMotionTimer	= 0.0f				  ;
		m_ShakeEnable		= false				  ;
		m_ShakeValue		= 0.0f				  ;
		m_ShakeTimer		= 0.0f				  ;
		m_ShakeCallback		= null				  ;
		m_ZoomInEnable		= false				  ;
		m_ZoomInFieldOfView = 0.0f  			  ;
		m_ZoomInCallback	= null				  ;
		m_ZoomOutEnable		= false				  ;
		m_ZoomOutCallback	= null				  ;
		m_CameraFieldOfView = m_SelfCamera.fieldOfView;

	}

	void OnDestroy()
	{
		// Puts the time scale back to 1 when the camera is destroyed during play, so a ramp cut
		// off midway does not leave the game slowed; this is skipped while the application quits.
		if(CSGameApplication.isQuitting == false){	
			if(CSSceneManager.s_instance != null){
				CSSceneManager.s_instance.TimeScaleController(1);
			}
		}
		s_instance = null;
	}
	
	void Update()
	{
		// With a time scale of zero, every effect below freezes, including the time-scale ramps.
		if(Time.timeScale <= 0){
			return;
		}

		/*Zoom In */
		if(m_ZoomInEnable == true){
			// The Animator is switched off while a zoom or shake runs and is switched back on when
			// it ends.
			SetCameraAnimatorEnable = false;
			// MoveTowards steps by 50 degrees per unscaled second times s_TimeSpeed and lands
			// exactly on the target; for example, going from 60 to 40 at speed 1 takes 0.4 s.
			m_SelfCamera.fieldOfView = Mathf.MoveTowards(m_SelfCamera.fieldOfView, 
			                                             m_ZoomInFieldOfView, 
			                                             Time.unscaledDeltaTime * CSGameManager.s_TimeSpeed * 50);
			if(m_SelfCamera.fieldOfView <= m_ZoomInFieldOfView){
				m_ZoomInEnable = false;
				SetCameraAnimatorEnable = true;
				m_CameraState  = CAMERA_STATE.NOTHING;
				if(m_ZoomInCallback != null){
					m_ZoomInCallback();
				}
			}

		}
		
		/* Shake */
		if(m_ShakeEnable == true){			
			SetCameraAnimatorEnable = false;
			
			//Left->Right(x) + Up->Down(y)
			Vector3 Shake = new Vector3(transform.right.x * Random.Range(-m_ShakeValue,m_ShakeValue) * Time.unscaledDeltaTime * 25 * CSGameManager.s_TimeSpeed, 
			                            transform.up.y	 * Random.Range(-m_ShakeValue,m_ShakeValue) * Time.unscaledDeltaTime * 25 * CSGameManager.s_TimeSpeed,0);
			// Each frame picks a fresh random offset on x and y and applies it to m_CameraPos
			// rather than accumulating it; with shake 2 and a 0.016 s frame at speed 1, the offset
			// is at most 0.8 units per axis.
			transform.localPosition		 = m_CameraPos + Shake;
			
			// Counts down in unscaled time times s_TimeSpeed, so slow motion does not stretch the
			// shake.
			m_ShakeTimer                -= Time.unscaledDeltaTime * CSGameManager.s_TimeSpeed;
			if(m_ShakeTimer <= 0)
			{
				SetCameraAnimatorEnable  = true;
				transform.localPosition  = m_CameraPos;
				m_ShakeEnable 		 = false;
				m_CameraState 		 = CAMERA_STATE.NOTHING;
				if(m_ShakeCallback != null){
					m_ShakeCallback();
				}
			}
		/*Zoom Out */
		}
		
		if(m_ZoomOutEnable == true){
			SetCameraAnimatorEnable = false;
			// Zoom-out returns at 60 degrees per unscaled second; going from 30 to 60 at speed 1
			// takes 0.5 s.
			m_SelfCamera.fieldOfView = Mathf.MoveTowards(m_SelfCamera.fieldOfView,m_CameraFieldOfView,Time.unscaledDeltaTime * CSGameManager.s_TimeSpeed * 60);

			if(m_SelfCamera.fieldOfView >= m_CameraFieldOfView){
				m_ZoomOutEnable = false;
				SetCameraAnimatorEnable = true;
				m_CameraState  = CAMERA_STATE.NOTHING;
				if(m_ZoomOutCallback != null){
					m_ZoomOutCallback();
				}
			}
		}


		/*SloumMotion*/
		if(m_SlowMotionEnable == true){
			// At 0.35 per second, the ramp from 0.1 to 1.0 takes about 2.6 s at speed 1. It also
			// stops early once the real time scale has reached s_TimeSpeed, and its final frame
			// passes exactly 1.0.
			m_SlowMotionTimer += Time.unscaledDeltaTime * 0.35f * CSGameManager.s_TimeSpeed;
			
			if(m_SlowMotionTimer >= 1.0f || (Time.timeScale >= (1.0f * CSGameManager.s_TimeSpeed)))
			{
				m_SlowMotionEnable = false;
				m_SlowMotionTimer  = 1.0f;
			}
			
			CSSceneManager.s_instance.TimeScaleController(m_SlowMotionTimer);
		}

		/*Time To Slow Motion*/
		if(m_TimeToSlowEnable == true){
			// Falls at 2.5 per second, so from a normalized scale of 1 it reaches the floor in 0.4
			// s.
			m_TimeToSlowTime   -=  Time.unscaledDeltaTime * 2.5f * CSGameManager.s_TimeSpeed;

			// Clamped at 0.0001 rather than 0; the callback runs before that floor value is passed
			// on in this same frame.
			if(m_TimeToSlowTime <= 0.0001f){
				m_TimeToSlowTime = 0.0001f;
				if(m_TimeToSlowCallback != null){
					m_TimeToSlowCallback();
				}
				
				m_TimeToSlowEnable = false;
			}
			
			CSSceneManager.s_instance.TimeScaleController(m_TimeToSlowTime);
		}
		
		/*Time To Fast Motion*/
		if(m_TimeToFastEnable == true){
			if(m_TimeToFastLine == true){
				if(m_TimeToFastTime < 1){
					// Linear mode rises at 2.5 per second. On the frame it crosses 1, the value
					// passed on can be slightly above 1; the next frame clamps it to exactly 1 and
					// fires the callback.
					m_TimeToFastTime += Time.unscaledDeltaTime * 2.5f * CSGameManager.s_TimeSpeed;
				}
				else{
					m_TimeToFastTime = 1;
					m_TimeToFastEnable = false;
					if(m_TimeToFastCallback != null){
						m_TimeToFastCallback();
					}
				}

			}else{
				// Curved mode rises very slowly below 0.1 (0.005 per second, so about 20 s from
				// 0.0001 at speed 1), then at 0.75 per second up to 0.6, then at 1.5 per second up
				// to 1.
				if(m_TimeToFastTime < 0.1f){
					 m_TimeToFastTime	+= Time.unscaledDeltaTime * 0.005f * CSGameManager.s_TimeSpeed;
				}
				else if(m_TimeToFastTime < 0.6f){
					 m_TimeToFastTime	+= Time.unscaledDeltaTime * 0.75f * CSGameManager.s_TimeSpeed;
				}
				else if(m_TimeToFastTime < 1)
				{
					m_TimeToFastTime	+= Time.unscaledDeltaTime * 1.5f * CSGameManager.s_TimeSpeed;
				}
				else if(m_TimeToFastTime >= 1)
				{
					m_TimeToFastTime	= 1;
					m_TimeToFastEnable 	= false;
					if(m_TimeToFastCallback != null){
						m_TimeToFastCallback();
					}
				}
			}

			CSSceneManager.s_instance.TimeScaleController(m_TimeToFastTime);
		}
	}

	public void OnCameraDestory(){
		Destroy(gameObject);
	}

	public void OnSlowMotion()
	{
		m_SlowMotionEnable = true;
		// Drops straight to 0.1 and lets Update bring it back up.
		m_SlowMotionTimer  = 0.1f;
		CSSceneManager.s_instance.TimeScaleController(m_SlowMotionTimer);
	}

	public void OnCameraShake(CAMERA_STATE state,float shake,float ContinueTime,System.Action Callback)
	{
		// A plain SHAKE request is ignored while a LASTATK or ZOOM state is active; a request with
		// any other state always goes through. Starting a shake drops the zoom callbacks but not a
		// zoom already moving, which then finishes without a callback.
		if(state != CAMERA_STATE.SHAKE || 
		   (CameraState != CAMERA_STATE.LASTATK && 
		    CameraState != CAMERA_STATE.ZOOM)){

			CameraState			= state;
			m_ShakeEnable 		= true ;
			m_ShakeValue  		= shake;
			m_ShakeTimer  		= ContinueTime;
			m_ShakeCallback		= Callback;
			m_CameraPos   		= transform.localPosition;
			m_ZoomInCallback	= null;
			m_ZoomOutCallback	= null;
		}
	}

	public void OnCameraZoomIn(CAMERA_STATE state,float fieldOfView,float ZoomInTimer,System.Action Callback)
	{
		// Ignored only when a ZOOM request meets an active LASTATK state; the zoom speed comes
		// from the fixed rate in Update.
		if(state != CAMERA_STATE.ZOOM || CameraState != CAMERA_STATE.LASTATK){
			
			CameraState			= state;
			m_ZoomInEnable 		= true ;
			m_ZoomInFieldOfView	= fieldOfView;
			m_ZoomInCallback	= Callback;
			m_ShakeCallback		= null;
			m_ZoomOutCallback	= null;
		}
	}

	public void OnCameraZoomOut(float ZoomOutTimer,System.Action Callback = null)
	{
		// Runs regardless of state and does not change CameraState; it cancels a zoom-in still in
		// progress only when the state is LASTATK.
		if(CameraState == CAMERA_STATE.LASTATK){
			m_ZoomInEnable = false;
		}
		m_ZoomOutEnable		= true;
		m_ZoomOutCallback	= Callback;
		m_ShakeCallback		= null;
		m_ZoomInCallback	= null;
	}

	public void OnTimeToSlow(System.Action Callback)
	{
		m_TimeToSlowEnable			= true;
		// Dividing by s_TimeSpeed makes the ramp start from the normalized current scale; for
		// example, a scale of 2 with a speed of 2 starts at 1.
		m_TimeToSlowTime			= Time.timeScale / CSGameManager.s_TimeSpeed;
		m_TimeToSlowCallback		= Callback;
	}

	public void OnTimeToFast(bool Line,System.Action Callback)
	{
		m_TimeToFastEnable		= true;
		m_TimeToFastLine		= Line;
		m_TimeToFastTime		= Time.timeScale / CSGameManager.s_TimeSpeed;
		m_TimeToFastCallback	= Callback;
	}
}
