// Stand-in for NGUI (TweenScale): tweens the local scale.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = go.GetComponent<TweenScale>();
        if (comp == null)
        {
            comp = go.AddComponent<TweenScale>();
        }
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.Restart(duration);
        return comp;
    }
}
