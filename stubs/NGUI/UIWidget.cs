// Stand-in for NGUI (UIWidget, UIDrawCall): a widget keeps its colour, size, depth and pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;
    public Pivot pivot = Pivot.Center;
    public Vector4 border;
    public Material material;
    public Texture mainTexture;
    // Headless, no draw call is ever built.
    public UIDrawCall drawCall;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    // Bottom-left, top-left, top-right, bottom-right, around the pivot.
    public Vector3[] localCorners
    {
        get
        {
            int p = (int)pivot;
            float x0 = -(p % 3) * 0.5f * width;
            float y0 = -(2 - p / 3) * 0.5f * height;
            float x1 = x0 + width;
            float y1 = y0 + height;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }
}

public class UIDrawCall : MonoBehaviour
{
    public Material dynamicMaterial;
}
