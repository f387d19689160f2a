/*
 * Every five seconds from Start, plays a randomly chosen state from m_CameraStateName on
 * m_Animator, re-enabling the animator each time.
 */
using UnityEngine;

public class CSCameraViewers : MonoBehaviour
{
	public Animator		m_Animator;
	public string[]		m_CameraStateName;
	public string		m_CurrentCameraName;
	public string		CameraAnimatorState
	{
		
		set
		{
			m_CurrentCameraName	= value;
			m_Animator.enabled	= true;
			m_Animator.Play(Animator.StringToHash(m_CurrentCameraName));
		}
		get
		{
			return m_CurrentCameraName;
		}
	}

	void Start () {
		InvokeRepeating("OnCameraStateRandom",0,5);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCameraStateRandom()
	{
		// The upper bound is exclusive, so every valid index can come up; an empty array makes the
		// lookup throw.
		int RandomNum = Random.Range(0,m_CameraStateName.Length);
		CameraAnimatorState = m_CameraStateName[RandomNum];		
	}
}
