/*
 * Pulses the attached UISprite's color without end. Start sets m_InitialColor, then HOTween eases
 * the color to m_ToColor and back over m_BlendingTime seconds each way, because Loops(-1) with
 * Yoyo repeats forever.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSColorShiningScript : MonoBehaviour
{
	public float m_BlendingTime = 0.75f;
	public Color m_InitialColor = Color.white;
	public Color m_ToColor = Color.white;

	protected UISprite m_Sprite;
	
	void Start () 
	{
		m_Sprite = this.GetComponent<UISprite> ();
		m_Sprite.color = m_InitialColor;
		TweenParms tweenParms = new TweenParms ();
        tweenParms.AutoKill(true);
        tweenParms.Prop("color", m_ToColor);
        tweenParms.Ease(EaseType.EaseOutSine);
        tweenParms.Loops(-1, LoopType.Yoyo);
        HOTween.To(m_Sprite, m_BlendingTime, tweenParms);
	}
}
