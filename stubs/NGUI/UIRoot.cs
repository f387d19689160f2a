// Stand-in for NGUI (UIRoot): the root of the UI, scaled to a fixed height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    public int activeHeight
    {
        get { return manualHeight; }
    }

    // UI units per screen pixel.
    public float pixelSizeAdjustment
    {
        get { return (float)activeHeight / Screen.height; }
    }
}
