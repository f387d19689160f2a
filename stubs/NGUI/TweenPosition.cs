// Stand-in for NGUI (TweenPosition): tweens the local position.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = go.GetComponent<TweenPosition>();
        if (comp == null)
        {
            comp = go.AddComponent<TweenPosition>();
        }
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.Restart(duration);
        return comp;
    }
}
