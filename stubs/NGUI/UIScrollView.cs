// Stand-in for NGUI (UIScrollView, UIDragScrollView, UICenterOnChild): a scroll view moves its panel and the clipping with it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    bool mInit;
    UIPanel mPanel;
    Vector3 mStartPosition;

    void Init()
    {
        if (!mInit)
        {
            mInit = true;
            mPanel = GetComponent<UIPanel>();
            mStartPosition = transform.localPosition;
        }
    }

    public void MoveRelative(Vector3 relative)
    {
        Init();
        transform.localPosition += relative;
        if (mPanel != null)
        {
            Vector2 offset = mPanel.clipOffset;
            offset.x -= relative.x;
            offset.y -= relative.y;
            mPanel.clipOffset = offset;
        }
    }

    // Back to where the content started.
    public void ResetPosition()
    {
        Init();
        MoveRelative(mStartPosition - transform.localPosition);
    }
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
}
