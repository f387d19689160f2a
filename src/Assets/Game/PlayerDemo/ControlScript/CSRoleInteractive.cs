/*
 * Runs a character's idle talk cycle and touch reactions. Start registers PlayAnimation as the
 * data center's touch callback for m_Loc and, unless OnlyTouch is set, schedules it after one
 * second. PlayAnimation reads the pending interaction record and uses it to set the animator
 * state, the face, the voice and the dialog fade. TalkEnd then schedules the next line after
 * m_ChangeStateTime. Update raycasts clicks against named colliders to queue touch records, and
 * eases the player back to identity rotation after a touch.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSRoleInteractive : MonoBehaviour 
{
	[SerializeField]private UILabel m_TalkText;
	[SerializeField]private UISprite m_Dialog;

	/// <summary>
	/// FaceStateChange applies this face 1.5 s after PlayAnimation first shows Exp_Pf; if the role
	/// has no face entry, Exp_Pf is reapplied.
	/// </summary>
	private int m_FaceState = 0;
	private Animator m_Animator;

	[SerializeField]private CSRoleInteractiveLoc m_Loc = CSRoleInteractiveLoc.Lobby;
	void OnDestroy()
	{
		if(!CSGameApplication.isQuitting)
		{
			if(CSCharManager.instance!=null){
				CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState(0);
			}
			// Drops pending PlayAnimation, CanTouch, InChange and face timers so none of them fire
			// on the destroyed object.
			CancelInvoke();
			CSDataCenter.s_instance.ClearTouchRoleCallback(m_Loc);
			CSRoleAudio.s_instance.Stop();
			if(m_Animator!=null){
				m_Animator.SetBool("inChange",false);
			}
			s_CanTuoch=false;
		}

	}
	/// <summary>
	/// BBCode colour prefix taken from the label's inspector colour; the label itself turns white,
	/// so text colour comes only from this prefix and the closing "[-]" added in PlayAnimation.
	/// </summary>
	private string m_Color;

	void Awake() {
		if(m_TalkText!=null){
			m_Color = CSColor.GetBBCode(m_TalkText.color);
			m_TalkText.color=Color.white;
		}
	}
	void Start () {
		CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
		CSDataCenter.s_instance.SetTouchRoleCallback(m_Loc, PlayAnimation);
		CSCharManager.instance.ChangePlayerAnimatorController(0,ROLE_TYPE.PLAYER);
		// Only the animator returned by this second call is stored and driven afterwards.
		m_Animator = CSCharManager.instance.ChangePlayerAnimatorController(2,ROLE_TYPE.PLAYER);
		if(m_Camera == null&&CSCameraBreastWave.m_instance!=null){
			m_Camera = CSCameraBreastWave.m_instance.m_Camera;
		}

		FaceStateReply();
		s_CanTuoch = false;
		if(m_Dialog!=null){
			m_Dialog.alpha = 0f;
		}
		// Replaces the serialized default with the role's configured delay between standby talk
		// lines.
		m_ChangeStateTime = CSRoleSettingData.GetRoleDataByID(CSDataCenter.m_PKRoleInfo.RoleID).m_TalkStandbyTime;
		if(OnlyTouch==false){
			Invoke("PlayAnimation",1f);
		}
	}
	
	void Update ()
	{
		if(m_RotateIdentity)
		{
			RotateIdentity();
		}
		// While touch is still locked, a user drag of more than 1 stops the return to identity
		// rotation, so the drag is not fought.
		if(s_CanTuoch==false&&CSRotateCharacter.instance!=null&&CSRotateCharacter.instance.m_isRotatingRole&&CSRotateCharacter.instance.m_AddRotateAngle>1f)
		{
			m_RotateIdentity = false;
		}
		// Only a fresh press continues; unless raycasting is limited to the role layer, any active
		// NGUI touch also blocks the ray.
		if(m_Camera==null||m_Animator==null||Input.GetMouseButtonDown(0)==false||(m_RaycastOnlyRole==false&&UICamera.touchCount!=0))
		{
			return;
		}
		Ray camera = m_Camera.ScreenPointToRay(Input.mousePosition);
		bool isHit = false;
		if(m_RaycastOnlyRole==false)
		{
			isHit = Physics.Raycast(camera, out m_RaycastHit, 1000f);
		}
		else
		{
			// Only bit 12 is set (value 4096), so the ray ignores every other layer.
			LayerMask onlyRoleLayer = 1<<12;
			isHit = Physics.Raycast(camera, out m_RaycastHit, 1000f, onlyRoleLayer);
		}
		if(isHit)
		{
			// The collider name chooses the touch type; PlayAnimation later reads the queued
			// record through GetRoleInteractiveData. Only the breast hit also fires an animator
			// trigger.
			if(m_RaycastHit.collider.name=="BreastFront")
			{
				CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole,(int)Touch_RoleType.TOUCH_BREAST,m_Loc);
				m_Animator.SetTrigger("BreastWave");
				m_RotateIdentity = true;
				return;
			}
			if(m_RaycastHit.collider.name=="WaistFront")
			{
				CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole,(int)Touch_RoleType.TOUCH_WAIST,m_Loc);
				m_RotateIdentity = true;
				return;
			}
			if(m_RaycastHit.collider.name=="Thigh")
			{
				CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.TouchRole,(int)Touch_RoleType.TOUCH_THIGH,m_Loc);
				m_RotateIdentity = true;
				return;
			}
		}
	}
	/// <summary>
	/// Set true by CanTouch once the voice length has elapsed, and cleared by Start, PlayAnimation
	/// and OnDestroy.
	/// </summary>
	static public bool s_CanTuoch;
	void CanTouch()
	{
		s_CanTuoch = true;
	}

	/// <summary>
	/// Each frame covers 20% of the remaining angle, so the rotation closes in geometrically. It
	/// stops once the starting rotation equals identity within Unity's quaternion equality
	/// tolerance.
	/// </summary>
	private void RotateIdentity()
	{
		Quaternion beginRot = CSCharManager.instance.m_Player.transform.localRotation;
		Quaternion lerpRot = Quaternion.Slerp(beginRot,Quaternion.identity,0.2f);
		CSCharManager.instance.m_Player.transform.localRotation = lerpRot;
		if(beginRot == Quaternion.identity)
		{
			m_RotateIdentity = false;
		}
	}
	private void PlayAnimation()
	{
		// Clearing all timers first lets a touch-driven call replace a pending standby call, face
		// change or CanTouch.
		CancelInvoke();
		s_CanTuoch = false;
		CSDatabase.CSRoleInteractive roledata = CSDataCenter.s_instance.GetRoleInteractiveData(m_Loc);
		// A 4 s fallback is used when no clip is playing; it is replaced by the new clip's length
		// once the voice starts.
		float roleVoiceLen = 4;
		if(CSRoleAudio.s_instance!=null&&CSRoleAudio.s_instance.NowClip!=null)
		{
			roleVoiceLen = CSRoleAudio.s_instance.NowClip.length;
		}
		if(roledata!=null){
			if(m_Dialog!=null){
				HOTween.Kill(m_Dialog);
			}
			if(roledata.m_TalkData.ContainsKey(CSDataCenter.m_PKRoleInfo.RoleID)){
				if(roledata.m_Animation.ContainsKey(CSDataCenter.m_PKRoleInfo.RoleID)){
					m_Animator.SetInteger("state",roledata.m_Animation[CSDataCenter.m_PKRoleInfo.RoleID]);
					m_Animator.SetBool("inChange",true);
				}else{
					Debug.Log("RoleInteractive "+CSDataCenter.m_PKRoleInfo.RoleID+" Animation not found");
				}


				m_FaceState = (int)eFaceState.Exp_Pf;
				CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState(m_FaceState);
				Invoke("FaceStateChange",1.5f);
				if(roledata.m_Face.ContainsKey(CSDataCenter.m_PKRoleInfo.RoleID)){
					m_FaceState = roledata.m_Face[CSDataCenter.m_PKRoleInfo.RoleID];
				}else{
					Debug.Log("RoleInteractive "+CSDataCenter.m_PKRoleInfo.RoleID+" Face not found");
				}
				if(m_Dialog!=null){
					// The delegate captures the roleVoiceLen variable itself, so the fade-out uses
					// the clip length assigned further down.
					CSCommonFunctionScript.AlphaBlending(m_Dialog,0.5f,1f,delegate() {
						CSCommonFunctionScript.AlphaBlending(m_Dialog,0.5f,0f,TalkEnd,roleVoiceLen);
					});
				}
				CSRoleAudio.s_instance.PlayRoleAudio(roledata.m_TalkData[CSDataCenter.m_PKRoleInfo.RoleID],CSDataCenter.m_PKRoleInfo.RoleID);
				if(CSRoleAudio.s_instance.NowClip!=null)
				{
					roleVoiceLen = CSRoleAudio.s_instance.NowClip.length;
				}
				if(m_TalkText != null)
				{
					m_TalkText.text = m_Color+CSLocalization.Get(roledata.m_TalkData[CSDataCenter.m_PKRoleInfo.RoleID])+"[-]";
				}
			}else{
				if(m_TalkText != null)
				{
					m_TalkText.text = string.Empty;
				}
				Debug.Log("RoleInteractive "+CSDataCenter.m_PKRoleInfo.RoleID+" Talk not found");
			}
			// Removing the record after handling keeps the same interaction from replaying on the
			// next call.
			CSDataCenter.s_instance.RemoveRoleInteractiveData(m_Loc);
		}
		// The standby loop continues only through TalkEnd, which the dialog fade calls. Without a
		// record or a dialog sprite, no next PlayAnimation is scheduled here.
		Invoke("CanTouch", roleVoiceLen);
		// Clears inChange after 0.2 s, so the bool acts as a short pulse for the animator.
		Invoke("InChange", 0.2f);
	}
	[SerializeField]private float m_ChangeStateTime = 10;
	/// <summary>
	/// TalkEnd closes one talk line: it resets the face and, unless OnlyTouch, schedules the next
	/// standby line.
	/// </summary>
	void TalkEnd()
	{
		if(OnlyTouch==false){
			Invoke("PlayAnimation",m_ChangeStateTime);
		}
		FaceStateReply();
	}
	void FaceStateChange()
	{
		CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState(m_FaceState);
	}
	void FaceStateReply()
	{
		CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState(0);
	}

	void InChange()
	{
		m_Animator.SetBool("inChange",false);
	}

	[SerializeField]private Camera m_Camera;
	/// <summary>
	/// When true, the ray tests only layer 12 and ongoing NGUI touches no longer block it.
	/// </summary>
	[SerializeField]private bool m_RaycastOnlyRole;
	/// <summary>
	/// When true, lines play only through the touch callback and never automatically.
	/// </summary>
	[SerializeField]private bool OnlyTouch;
	RaycastHit m_RaycastHit;
	private bool m_RotateIdentity;
}
