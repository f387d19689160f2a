using UnityEngine;

// Draws an effect in the order of the NGUI widget it sits on (m_target). Render queues are not kept by this build, so it holds the target only.
public class RenderQueueModifier : MonoBehaviour
{
	public UIWidget m_target;
}
