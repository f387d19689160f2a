// Stand-in for NGUI (UIPanel): depth, alpha and clipping of a group of widgets.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public int depth;
    // Centre x, y and size x, y of the clipped area.
    public Vector4 baseClipRegion;
    public OnClippingMoved onClipMove;

    float mAlpha = 1f;
    Vector2 mClipOffset;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset != value)
            {
                mClipOffset = value;
                if (onClipMove != null)
                {
                    onClipMove(this);
                }
            }
        }
    }

    public float width
    {
        get { return baseClipRegion.z; }
    }
}
