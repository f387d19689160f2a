/*
 * On start, destroys every Animator on this object and its children, and turns off shadow casting
 * and receiving for each MeshRenderer.
 */
using UnityEngine;

public class CSObjectActive : MonoBehaviour
{
	void Start()
	{
		Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
		foreach (Animator obj in animators)
			Destroy(obj);

		MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			Renderer temp = meshRenderer as Renderer;
			temp.castShadows = false;
			temp.receiveShadows = false;
		}
	}
}
