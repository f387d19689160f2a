/*
 * Drifts a cloud and its shadow from right to left, over and over, inside a local rectangle. Start
 * places the cloud at a random point within the bounds. Each pass then tweens it to the left edge,
 * waits a random moment, and jumps it back to the right edge at a new random height.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class CSMapCloud3D : MonoBehaviour
{
	[SerializeField]
	private float m_MoveSpeed;
	[SerializeField]
	private float m_PosTop = 250f;
	[SerializeField]
	private float m_PosDown = -200f;
	[SerializeField]
	private float m_PosLeft = -1000f;
	[SerializeField]
	private float m_PosRight = 1000f;
	[SerializeField]
	private float m_InitPosY;
	[SerializeField]
	private UnityEngine.Renderer m_Cloud;
	[SerializeField]
	private UnityEngine.Renderer m_Shadow;
	[SerializeField]
	private Texture2D m_TextureCloud;
	[SerializeField]
	private Texture2D m_TextureShadow;

	private void Start()
	{
		var position = new Vector3(UnityEngine.Random.Range(this.m_PosLeft, this.m_PosRight), UnityEngine.Random.Range(this.m_PosDown, this.m_PosTop), 0f);
		base.transform.localPosition = position;
		this.m_Cloud.material.mainTexture = this.m_TextureCloud;
		this.m_Shadow.material.mainTexture = this.m_TextureShadow;
		this.StartMove();
	}

	private void StartMove()
	{
		// Cloud and shadow share one random scale per pass so the shadow keeps matching the cloud.
		var scale = UnityEngine.Random.Range(0.7f, 1.2f);
		this.m_Cloud.transform.localScale = new Vector3(scale, scale, scale);
		this.m_Shadow.transform.localScale = new Vector3(scale, scale, scale);
		var vectorTo = new Vector3(this.m_PosLeft, base.transform.localPosition.y, 0f);
		// m_MoveSpeed is time per unit of distance, so a larger value is slower: starting at x
		// 500, the default left edge of -1000 and a value of 0.01 give 1500 × 0.01 = 15 seconds.
		var duration = Vector3.Distance(base.transform.localPosition, vectorTo) * this.m_MoveSpeed;
		CSCommonFunctionScript.LocalMoveTo(base.transform, vectorTo, duration, EaseType.Linear, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.MoveEnd), 0f, UpdateType.TimeScaleIndependentUpdate);
	}

	private void MoveEnd()
	{
		// Invoke finds the method by its name string, so renaming MoveInit stops the loop without
		// any compile error.
		base.Invoke("MoveInit", UnityEngine.Random.Range(0f, 0.5f));
	}

	private void MoveInit()
	{
		var position = new Vector3(this.m_PosRight, UnityEngine.Random.Range(this.m_PosDown, this.m_PosTop), 0f);
		base.transform.localPosition = position;
		this.StartMove();
	}
}
