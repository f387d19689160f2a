/*
 * Tweens the main camera between its starting pose and preset take positions using HOTween. Awake
 * records the main camera's position and field of view and publishes the component as the static
 * instance. TakeCamera moves the camera to a take transform's position and to m_fieldOfView, and
 * RestoreCamera tweens back to the recorded pose in 0.2 s. The static Restore and TakeCameraTo
 * forward to the instance and do nothing while none exists.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSTakeCamera : MonoBehaviour
{
	public Transform[] m_cameraTakes;
	/// <summary>
	/// Target field of view shared by every take; takes carry only a position.
	/// </summary>
	public int m_fieldOfView = 0;
	
	private Vector3 m_orgCamraPosition;
	private float m_orgCameraFov;
	
	public static CSTakeCamera	instance		{get;private set;}
	
	// Use this for initialization
	void Awake() {
		instance = this;
		this.m_orgCamraPosition = Camera.main.transform.position;
		this.m_orgCameraFov = Camera.main.fieldOfView;
	}
	
	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
	
	public void RestoreCamera()
	{
		// Killing running tweens first stops a previous take or restore from fighting this tween;
		// position lives on the transform and FOV on the camera, so each target is killed
		// separately.
		HOTween.Kill(Camera.main.transform);
		HOTween.To(Camera.main.transform, 0.2f, new TweenParms().Prop("position", this.m_orgCamraPosition).Ease(EaseType.Linear).AutoKill(true));
		HOTween.Kill(Camera.main);
		HOTween.To(Camera.main, 0.2f, new TweenParms().Prop("fieldOfView", this.m_orgCameraFov).Ease(EaseType.Linear).AutoKill(true));
	}

	public void TakeCamera(int index, EaseType easetype = EaseType.Linear, float durationtime = 0.3f)
	{
		// An index at or past the array length starts no tween.
		if(this.m_cameraTakes.Length > index)
		{	
			HOTween.Kill(Camera.main.transform);
			HOTween.To(Camera.main.transform, durationtime, new TweenParms().Prop("position", this.m_cameraTakes[index].position).Ease(easetype).AutoKill(true));
			HOTween.Kill(Camera.main);
			HOTween.To(Camera.main, durationtime, new TweenParms().Prop("fieldOfView", this.m_fieldOfView).Ease(easetype).AutoKill(true));
		}
	}

	public static void Restore()
	{
		if(instance != null)
		{
			instance.RestoreCamera();
		}
	}

	public static void TakeCameraTo(int index, EaseType ease = EaseType.Linear, float duration = 0.3f)
	{
		if(instance != null)
		{
			instance.TakeCamera(index, ease, duration);
		}
	}
}
