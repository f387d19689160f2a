/*
 * Moves a cloud and its shadow leftward across a bounded area in an endless loop. Start drops the
 * cloud at a random spot inside the bounds. Each pass rescales both sprites randomly and tweens to
 * the left edge at the same height. When the tween ends, a short random delay comes before a reset
 * to the right edge at a random height for the next pass.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSMapCloud : MonoBehaviour
{
    [SerializeField]
    private float m_MoveSpeed;
    [SerializeField]
    private float m_InitPosY = 0;
    [SerializeField]
    private float m_PosTop = 250f;
    [SerializeField]
    private float m_PosDown = -200f;
    [SerializeField]
    private float m_PosLeft = -1000f;
    [SerializeField]
    private float m_PosRight = 1000f;
    [SerializeField]
    private UISprite m_Cloud;
    [SerializeField]
    private UISprite m_Shadow;
	// Use this for initialization
	void Start ()
    {
        Vector3 TargetPos = new Vector3(UnityEngine.Random.Range(m_PosLeft, m_PosRight), UnityEngine.Random.Range(m_PosDown, m_PosTop), 0);
        this.transform.localPosition = TargetPos;
        StartMove();
	}

    void StartMove()
    {
        float scale = UnityEngine.Random.Range(0.7f, 1.2f);
        m_Cloud.transform.localScale = new Vector3(scale, scale, scale);
        m_Shadow.transform.localScale = new Vector3(scale, scale, scale);

        Vector3 TargetPos = new Vector3(m_PosLeft, this.transform.localPosition.y, 0);
        // Grows with the remaining distance, so a cloud starting near the left edge gets a small
        // value.
        float Speed = m_MoveSpeed * Vector3.Distance(this.transform.localPosition, TargetPos);
        // TimeScaleIndependentUpdate keeps clouds moving even when Time.timeScale is zero.
        CSCommonFunctionScript.LocalMoveTo(this.transform, TargetPos, Speed, Holoville.HOTween.EaseType.Linear, MoveEnd, 0f, UpdateType.TimeScaleIndependentUpdate);
    }

    void MoveEnd()
    {
        // Invoke finds MoveInit by its name string, so renaming that method breaks the loop.
        Invoke("MoveInit", UnityEngine.Random.Range(0, 0.5f));
    }

    void MoveInit()
    {
        Vector3 TargetPos = new Vector3(m_PosRight, UnityEngine.Random.Range(m_PosDown, m_PosTop), 0);
        this.transform.localPosition = TargetPos;
        StartMove();
    }
}
