/*
 * Plays a legacy Animation, first handing m_target to any RenderQueueModifier found on it.
 */
using UnityEngine;

public class CSEffect_Animation : CSEffect_Base
{
	public Animation m_Animation;

	public UIWidget m_target;

	public override void Reset()
	{
	}

	public override void Play()
	{
		base.Play();
		if (m_target != null)
		{
			// Takes only the first modifier found on the animation's object or its children.
			RenderQueueModifier componentInChildren = m_Animation.GetComponentInChildren<RenderQueueModifier>();
			if (componentInChildren != null)
			{
				componentInChildren.m_target = m_target;
			}
		}
		m_Animation.Play();
	}
}
