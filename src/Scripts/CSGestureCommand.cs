/*
 * Turns mouse input during a match into fighter commands, each sent through
 * CSCommandManager.OnSendChangeState. Run does the per-frame polling; it is a plain public method
 * rather than a Unity message, so another component has to call it every frame. Holding the right
 * button past a short delay requests BLOCK. A left press is tracked until release, a second finger
 * or a long drag, and OnTouchCountIsOne_Up then sorts it into a tap (JAB), a horizontal swipe
 * (DODGE) or an upward swipe (BLOCKHIT). The two paths share m_PosBegan, m_PosEnded,
 * m_MoveDistance and the flags m_TouchCountO and m_BlockEnable, and each path clears the other's
 * state so one press never yields two commands.
 */
using UnityEngine;

public class CSGestureCommand : MonoBehaviour
{
    public Camera m_Camera = null;
    public GUISkin m_GUISkin = null;
    public RaycastHit m_RaycastHit;
    public string m_RayHitObj;

	public bool m_TouchCountO = false;
	public Vector3 m_PosBegan = Vector3.zero;
	public Vector3 m_PosEnded = Vector3.zero;
	public float m_MoveDistance = 0.0f;
	public float m_DistanceX = 0.0f;
	public float m_DistanceY = 0.0f;
	public float m_Slope = 0.0f;
	public int m_TouchCount = 0;

    private float m_BlockTimer = 0.0f;
    public bool m_BlockEnable = false;

	private float m_StopTimer = 0.0f;
	
	public void Run()
	{
        // Input is ignored outside GAMEING, and during the BoxingCombo tutorial it is accepted
        // only while the current step's m_Action is 1.
        if(CSGameManager.s_GameState != GAMESTATE.GAMEING ||
            (CSTutorialManager.Instance.IsInTutorial() &&
            CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo &&
             CSTutorialManager.Instance.GetNowTutorial().m_Action != 1))
        {
            return;
        }

        if (Input.GetMouseButtonDown(1))
        {
            // Block is armed with a 0.05 s delay counted in unscaled time, so the delay stays the
            // same when Time.timeScale is changed.
            m_BlockTimer = 0.05f;
            m_BlockEnable = false;
            m_MoveDistance = 0.0f;
            m_PosBegan = Input.mousePosition;
            m_PosEnded = Input.mousePosition;
        }
        else if (Input.GetMouseButton(1))
        {
            m_BlockTimer -= Time.unscaledDeltaTime;
            if (m_BlockTimer < 0.0f)
            {
                // When the delay runs out, any pending left gesture is dropped by clearing
                // m_TouchCountO, so its later release cannot also produce a jab or swipe.
                m_BlockEnable = true;

                m_TouchCountO = false;
                m_PosBegan = Vector3.zero;
                m_PosEnded = Vector3.zero;
                m_MoveDistance = 0.0f;
                // The BLOCK request is sent only while the player state does not already report
                // blocking, so holding the button does not resend it every frame.
                if (!CSPlayerStateManager.s_instance.m_IsInBlock)
                {
                    CSCommandManager.OnSendChangeState((int)ROLE_STATE.BLOCK, null);
                }
            }
        }
        else
        {
            // A left press that lands on an NGUI widget (UICamera.hoveredObject) does not start a
            // gesture.
            if (Input.GetMouseButtonDown(0) && (UICamera.hoveredObject == null))
            {
                m_BlockEnable = false;
                // m_TouchCountO marks a gesture in progress; OnTouchCountIsOne_Up classifies only
                // while it is set.
                m_TouchCountO = true;
                m_MoveDistance = 0.0f;
                m_PosBegan = Input.mousePosition;
                m_PosEnded = Input.mousePosition;

                m_StopTimer = 0.0f;
            }
            else if (Input.GetMouseButton(0))
            {
                // A second finger ends the gesture at once, using the last recorded end position.
                if (Input.touches.Length > 1)
                {
                    OnTouchCountIsOne_Up();
                    return;
                }

                if (m_TouchCountO)
                {
                    m_PosEnded = Input.mousePosition;
                    m_MoveDistance = Vector3.Distance(m_PosBegan, m_PosEnded);

                    /* 輕擊 */
                    if (m_MoveDistance > (Screen.width * 0.1f))
                    {
                        OnTouchCountIsOne_Up();
                        return;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {

                m_PosEnded = Input.mousePosition;
                OnTouchCountIsOne_Up();
                return;
            }
		}
    }

	/// <summary>
	/// Resolves the end of a gesture: it first closes an active block, then classifies a pending
	/// left gesture by distance, side and slope.
	/// </summary>
	private void OnTouchCountIsOne_Up()
	{
        /* 防禦結束 */
        if (m_BlockEnable)
        {
            m_TouchCountO = false;
            m_PosBegan = Vector3.zero;
            m_PosEnded = Vector3.zero;
            m_MoveDistance = 0.0f;
            m_BlockEnable = false;
            if (CSPlayerStateManager.s_instance.m_IsInBlock)
            {
                CSPlayerStateManager.s_instance.m_IsInBlock = false;
            }
        }

		if (m_TouchCountO)
		{
			m_MoveDistance = Vector3.Distance(m_PosBegan, m_PosEnded);

			/* If it is a TouchCount */
			if (m_MoveDistance <= (Screen.width * 0.1f))
			{
				if (m_PosEnded.x < (Screen.width * 0.5f))
				{
					m_TouchCountO = false;
					CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_LeftDefaultParameter);
				}
				else
				{
					m_TouchCountO = false;
                    CSCommandManager.OnSendChangeState((int)ROLE_STATE.JAB, CSGlobalScript.s_RightDefaultParameter);
				}
				//讓roleState發出訊號給roleAction，管他要到什麼狀態
			}
			else
			{
				m_DistanceX = m_PosEnded.x - m_PosBegan.x;
				m_DistanceY = m_PosEnded.y - m_PosBegan.y;
				// The slope dy/dx is a float division, so dx = 0 gives ±Infinity and falls to the
				// vertical branch; a slope within ±1 means |dy| ≤ |dx|. Example: dx = 200, dy = 50
				// gives 0.25, a rightward horizontal swipe that sends DODGE with the left
				// parameter.
				m_Slope = m_DistanceY / m_DistanceX;
				
				/* Horizontal movement  */
				if (m_Slope >= -1.0f && m_Slope <= 1.0f)
				{
					if (m_DistanceX > 0.0f)
					{
						m_TouchCountO = false;
                        CSCommandManager.OnSendChangeState((int)ROLE_STATE.DODGE, CSGlobalScript.s_LeftDefaultParameter);
					}
					else
					{
						m_TouchCountO = false;
                        CSCommandManager.OnSendChangeState((int)ROLE_STATE.DODGE, CSGlobalScript.s_RightDefaultParameter);
					}
				}
				/*  Vertical movement */
				else
				{
					// Only upward swipes act: an up-right swipe (positive slope) sends the left
					// parameter and an up-left swipe sends the right one, while a downward swipe
					// sends nothing.
					if (m_DistanceY > 0.0f && m_Slope > 0.0f)
					{
						m_TouchCountO = false;
                        CSCommandManager.OnSendChangeState((int)ROLE_STATE.BLOCKHIT, CSGlobalScript.s_LeftDefaultParameter);
					}
					else if (m_DistanceY > 0.0f && m_Slope < 0.0f)
					{
						m_TouchCountO = false;
                        CSCommandManager.OnSendChangeState((int)ROLE_STATE.BLOCKHIT, CSGlobalScript.s_RightDefaultParameter);
					}
				}
			}
		}
	}
}
