/*
 * Each physics step, destroys its own game object once it has no child transforms left.
 */
using UnityEngine;

public class CSEffectFighting : MonoBehaviour
{
	private void Start()
	{
	}

	private void FixedUpdate()
	{
		if (base.transform.childCount == 0)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
