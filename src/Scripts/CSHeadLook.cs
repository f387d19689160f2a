/*
 * Turns a character's head bone toward a point. Update supplies targets: a held left button during
 * GAMEING projects the pointer through the NGUI main camera, and an assigned m_Target is applied
 * afterwards in the same frame, so it wins. LookAtTarget stores the point and starts a turn.
 * LateUpdate runs after animation, so it rotates the head on top of the animated pose: it slerps
 * toward the target, then eases back to the animated pose, and clears m_InLook to stop touching
 * the bone. Rotation or disabled touch cancels the look at once.
 */
using UnityEngine;

public class CSHeadLook : MonoBehaviour
{
	public bool m_InLook;
	/// <summary>
	/// This offset is multiplied onto the look rotation in ExecuteRotate and in method 0.
	/// </summary>
	private Vector3 m_OffsetAngle = new Vector3(180, 90f, 90f);
	
	/// <summary>
	/// Fixed at 1, so only the slerp path in LateUpdate runs; case 0 sets the bone's up axis
	/// directly.
	/// </summary>
	private int m_Method = 1;
	public Transform m_boneHead;
	public Transform m_boneSpine;
	public GameObject m_Target;
	
	private Vector3 m_targetPosition;
	private Vector3 m_forward;

	private Quaternion m_headRotation;
	private Quaternion m_headRotationTarget;
	bool m_BeginRotate;
	
	void Update()
	{
		if (Input.GetMouseButton(0))
		{
            if (!CSRoleInteractive.s_CanTuoch || (null != CSRotateCharacter.instance && CSRotateCharacter.instance.m_isRotatingRole) || CSGameManager.s_GameState != GAMESTATE.GAMEING)
            {
                return;
            }
			this.LookAtTarget(UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition), true);
		}
		
		if (m_Target != null)
		{
			this.LookAtTarget(m_Target.transform.position, false);
		}
	}
	
	private void LateUpdate()
	{
		if (m_InLook == false)
		{
			return;
		}
        
        
        /* 角色在旋轉的時候頭不用轉 */
        if(null != CSRotateCharacter.instance && CSRotateCharacter.instance.m_isRotatingRole)
        {
            m_BeginRotate = false; 
            m_InLook = false;
            return; 
        }
        /* 觀眾不會轉頭 */
        if(!CSRoleInteractive.s_CanTuoch)
        {
            m_BeginRotate = false; 
            m_InLook = false;
            return;
        }

		// When the flattened target direction points against the spine's up axis, the head is
		// turned toward the spine direction with x and z scaled by 10 instead; ExecuteRotate
		// treats that vector as a world position.
		if (CheckAngle() < 0f)
		{
            m_BeginRotate = false;
            m_forward = new Vector3(m_forward.x * 10, m_forward.y, m_forward.z * 10);
            ExecuteRotate(m_forward , 0.1f);
			return;
		}
		
		switch (m_Method)
		{
			case 0:
				//這行直接加入Quaternion歐拉角的角度來跟look at本來的各軸向角度相加？
				m_boneHead.up = (m_targetPosition - m_boneHead.position).normalized;
				m_boneHead.localRotation *= Quaternion.Euler(m_OffsetAngle);
				break;
			case 1:
                if (m_BeginRotate)
                {
                        ExecuteRotate(m_targetPosition, 0.1f);
                        // A dot product near ±1 means the two quaternions are almost the same
                        // rotation, since q and −q are equal; the turn then ends and the release
                        // phase begins.
                        if (Quaternion.Dot(m_headRotationTarget, m_headRotation) > 0.9999f || Quaternion.Dot(m_headRotationTarget, m_headRotation) < -0.9999f)
                        {
                            m_BeginRotate = false;
                        }
                } 
                else
                {
                    // The release phase aims at this frame's animated pose and closes 10% of the
                    // gap each frame from the last applied rotation; once within the threshold,
                    // m_InLook is cleared and the animation alone drives the head.
                    m_headRotationTarget = m_boneHead.rotation;
                    m_headRotation = Quaternion.Lerp(m_headRotation, m_boneHead.rotation, 0.1f);
                    m_boneHead.rotation = m_headRotation;
                    if (Quaternion.Dot(m_headRotationTarget, m_headRotation) > 0.9999f || Quaternion.Dot(m_headRotationTarget, m_headRotation) < -0.9999f)
                    {
                        m_InLook = false;
                    }
                }
				break;
		}
	}
	
	/// <summary>
	/// Looks at target.
	/// </summary>
	public void LookAtTarget(Vector3 position, bool isUI = true)
	{
		// Seeding from the current bone rotation makes the next slerp start from the pose on
		// screen.
		m_headRotation = m_boneHead.rotation;
		
		//UI camera
		m_targetPosition = position;
		float xTarget = 1f;
		float zTarget = m_targetPosition.z;
		
		//EX
		if (isUI)
		{
			// For UI points, x is mirrored and depth is fixed at 1: (0.3, 0.2, 5) becomes (−0.3,
			// 0.2, 1). World points keep their x and z.
			xTarget = -1f;
			zTarget = 1f;
		}
		
		m_targetPosition = new Vector3(m_targetPosition.x * xTarget, m_targetPosition.y, zTarget);
		m_BeginRotate = true;
		m_InLook = true;
	}
	
	private float CheckAngle()
	{
		m_forward = m_boneSpine.up;
		
		Vector3 targetDir = (m_targetPosition - m_boneSpine.position).normalized;
		// Both vectors have y zeroed and are not renormalized, so callers only use the sign of the
		// result.
		Vector3 forward = new Vector3(m_forward.x, 0, m_forward.z);
		Vector3 targetDirection = new Vector3(targetDir.x, 0, targetDir.z);
		return Vector3.Dot(forward, targetDirection);
	}
	
	private void ExecuteRotate(Vector3 targetPosition, float speed)
	{
		m_headRotationTarget = Quaternion.LookRotation(targetPosition - m_boneHead.position);
		
		m_headRotationTarget *= Quaternion.Euler(m_OffsetAngle);
		
		// A speed of 0.1 covers 10% of the remaining angle on each call, so the turn's pace
		// depends on frame rate.
		m_headRotation = Quaternion.Slerp(m_headRotation, m_headRotationTarget, speed);
		
		m_boneHead.rotation = m_headRotation;
	}
	
	public void LookAtCamera()
	{
	}
	
	public void LookAtNone()
	{
	}
}
