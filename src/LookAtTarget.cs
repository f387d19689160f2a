using UnityEngine;

/// <summary>
/// Very simple script that will smoothly turn the object to face the specified target.
/// </summary>

[AddComponentMenu("NGUI/Examples/Look At Target")]
public class LookAtTarget : MonoBehaviour
{
	public int level = 0;
	public Transform target;
	public float speed = 8f;

	Transform mTrans;

	void Start () { mTrans = transform; }

	void LateUpdate ()
	{
		if (target != null)
		{
			Vector3 dir = target.position - mTrans.position;

			// Skips near-zero directions, where LookRotation has no usable facing.
			if (dir.magnitude > 0.001f)
			{
				Quaternion rot = Quaternion.LookRotation(dir);
				// Clamp01 caps the blend at 1, so long frames snap onto the target.
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, rot, Mathf.Clamp01(speed * Time.deltaTime));
			}
		}
	}
}
