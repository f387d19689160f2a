/*
 * Lets a UI object be dragged by touch and flung on release. Its movement is limited to one axis
 * or left free, and can be clamped to bounds around a background widget or a set of child widgets.
 * Start converts the root's visible half-size into world units and calls SetRange, which turns the
 * widgets' edges into position limits. A press records an anchor point and the object's position
 * and stops any running tween, and each drag moves the object by the finger's travel from that
 * anchor. Release re-anchors on the previous drag sample, so the last step's movement, scaled up,
 * becomes a tweened fling.
 */
using UnityEngine;

public class CSScrollView : MonoBehaviour
{
    [SerializeField]
    private DragDirectionType m_DragDirectionType;
    [SerializeField]
    private UIWidget m_Background;
    [SerializeField]
    private bool m_DragInBackground;
    [SerializeField]
    private bool m_VeiwInChildList;
    [SerializeField]
    private UIWidget[] m_ChildList;
    /// <summary>
    /// Multiplied by Screen.width on release to get the fling gain; at a screen width of 1000 the
    /// default gives 8.
    /// </summary>
    [SerializeField]
    private float m_ScreenWidth = 0.008f;
    /// <summary>
    /// Seconds of tween per unit of fling gain, so the default 0.2 with a gain of 8 gives a 1.6
    /// second fling.
    /// </summary>
    [SerializeField]
    private float m_SpeedForce = 0.2f;

    private enum DragDirectionType
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }
    private float m_OffsetForce;
    private UIRoot m_Root;
    /// <summary>
    /// Half of the visible area in world units, set in Start from the root's active height, the
    /// screen aspect ratio and the root scale.
    /// </summary>
    private float m_WidthHalf;
    private float m_HeightHalf;
    /// <summary>
    /// Anchor input position that drag offsets are measured from; written by SetLocate.
    /// </summary>
    private Vector3 m_TargetPosition;
    /// <summary>
    /// Object position captured together with the anchor; offsets are added to it.
    /// </summary>
    private Vector3 m_CurrentPosition;
    /// <summary>
    /// The drag sample before the latest one; on release it becomes the anchor, so only the final
    /// step drives the fling.
    /// </summary>
    private Vector3 m_TempDragPosition;
    private Vector3 m_LastDragPosition;
    private int pressCount;

    /// <summary>
    /// SetRange only runs from Start, so these limits do not follow later changes to the widgets or
    /// to this object's position.
    /// </summary>
    private ViewRange m_Range_Background = new ViewRange();
    private ViewRange m_Range_ChildList = new ViewRange();

    private void Start()
    {
        m_Root = NGUITools.FindInParents<UIRoot>(gameObject);

        m_HeightHalf = m_Root.activeHeight * 0.5f;
        // The width is derived from the height and the screen aspect: an active height of 720 on a
        // 1920x1080 screen gives a half height of 360 and a half width of 640, before the root
        // scale is applied.
        m_WidthHalf = (Screen.width / (float)Screen.height)*m_HeightHalf;

        m_HeightHalf = m_HeightHalf * m_Root.transform.localScale.y;
        m_WidthHalf = m_WidthHalf * m_Root.transform.localScale.x;

        SetRange();
    }

    /// <summary>
    /// Each call reads the first touch, shifts the previous sample into m_TempDragPosition and
    /// moves the object; nothing happens while the tutorial is active or when no touch is present.
    /// </summary>
    public void EventDrag()
    {
        //使用特例判斷
        if (CSTutorialManager.Instance.IsInTutorial() == true)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            m_TempDragPosition = m_LastDragPosition;
            m_LastDragPosition = GetSceenPosition(Input.GetTouch(0).position);
            ChangePosition_Draging(m_LastDragPosition);
        }
    }

    /// <summary>
    /// Press stores the start point as both anchor and previous sample and stops any fling. Release
    /// re-anchors on the previous sample and passes the latest one, so a press and release with no
    /// drag in between gives a zero offset and only clamps the current position.
    /// </summary>
    public void EventPress(bool pressed)
    {
        if (pressed)
        {
            m_LastDragPosition =m_TempDragPosition= GetSceenPosition(Input.mousePosition);
            SetLocate(m_LastDragPosition);
            ChangePosition_Press(m_LastDragPosition);
        }
        else
        {
            SetLocate(m_TempDragPosition);
            ChangePosition_Release(m_LastDragPosition);
        }
    }



    /// <summary>
    /// Anchor and position must be captured together, because every later offset is added to the
    /// position taken here.
    /// </summary>
    private void SetLocate(Vector3 targetPosition)
    {
        m_TargetPosition = targetPosition;
        m_CurrentPosition = transform.position;
    }
    /// <summary>
    /// Returns how far the input has moved from the anchor, with the locked axis zeroed.
    /// </summary>
    private Vector3 GetOffset(Vector3 targetPosition)
    {
        Vector3 offset = targetPosition - m_TargetPosition;
        return ResetPosition(offset);
    }

    /// <summary>
    /// Zeroes the axis not allowed by m_DragDirectionType; Unrestricted returns the vector
    /// unchanged. It is also applied to final positions, where it sets that axis of the world
    /// position to 0.
    /// </summary>
    private Vector3 ResetPosition(Vector3 position)
    {
        if (m_DragDirectionType == DragDirectionType.Horizontal)
        {
            position.y = 0;
        }
        else if (m_DragDirectionType == DragDirectionType.Vertical)
        {
            position.x = 0;
        }
        return position;
    }

    private void ChangePosition_Press(Vector3 targetPosition)
    {
        // Killing tweens on the transform stops a fling in progress, so the drag continues from
        // where the object currently sits.
        Holoville.HOTween.HOTween.Kill(transform);
    }
    private void ChangePosition_Draging(Vector3 targetPosition)
    {
        // While dragging, the object follows the finger one to one: its position is the captured
        // start plus the total travel from the press point. Only the background limit applies
        // here; the child-list limit is applied on release.
        float offset = 1;
        Vector3 to = m_CurrentPosition + GetOffset(targetPosition) * offset;
        to = SetBackroundLimitRange(to);
        to = ResetPosition(to);
        transform.position = to;
    }


    private void ChangePosition_Release(Vector3 targetPosition)
    {
        // The final step's movement is multiplied by the fling gain, and the same gain sets the
        // tween duration, so wider screens fling farther and for longer.
        float offset = Screen.width * m_ScreenWidth;
        Vector3 to = m_CurrentPosition + GetOffset(targetPosition) * offset;
        // The child-list limit is applied before the background limit, so where the two disagree
        // the background wins.
        to = SetVeiwInChildList(to);
        to = SetBackroundLimitRange(to);
        to = ResetPosition(to);

        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.AutoKill(true);
        parms.Prop("position", to);
        parms.Ease(Holoville.HOTween.EaseType.EaseOutCirc);
        Holoville.HOTween.HOTween.To(transform, m_SpeedForce * offset, parms);
    }

    /// <summary>
    /// Clamps x into [m_Max_Width, m_Min_Width] and y into [m_Max_Height, m_Min_Height]. The lower
    /// bound is tested first, so if a range is inverted the result is always the upper value. Any
    /// clamp also sets z to 0.
    /// </summary>
    private Vector3 SetBackroundLimitRange(Vector3 currentPosition)
    {
        if (m_DragInBackground)
        {
            if (currentPosition.x < m_Range_Background.m_Max_Width)
            {
                currentPosition = new Vector3(m_Range_Background.m_Max_Width, currentPosition.y, 0);
            }
            if (currentPosition.x > m_Range_Background.m_Min_Width)
            {
                currentPosition = new Vector3(m_Range_Background.m_Min_Width, currentPosition.y, 0);
            }

            if (currentPosition.y < m_Range_Background.m_Max_Height)
            {
                currentPosition = new Vector3(currentPosition.x, m_Range_Background.m_Max_Height, 0);
            }
            if (currentPosition.y > m_Range_Background.m_Min_Height)
            {
                currentPosition = new Vector3(currentPosition.x, m_Range_Background.m_Min_Height, 0);
            }
        }

        return currentPosition;
    }
    /// <summary>
    /// Same clamping as SetBackroundLimitRange, but using the child-list range and switched on by
    /// m_VeiwInChildList.
    /// </summary>
    private Vector3 SetVeiwInChildList(Vector3 currentPosition)
    {
        if (m_VeiwInChildList)
        {
            if (currentPosition.x < m_Range_ChildList.m_Max_Width)
            {
                currentPosition = new Vector3(m_Range_ChildList.m_Max_Width, currentPosition.y, 0);
            }
            if (currentPosition.x > m_Range_ChildList.m_Min_Width)
            {
                currentPosition = new Vector3(m_Range_ChildList.m_Min_Width, currentPosition.y, 0);
            }

            if (currentPosition.y < m_Range_ChildList.m_Max_Height)
            {
                currentPosition = new Vector3(currentPosition.x, m_Range_ChildList.m_Max_Height, 0);
            }
            if (currentPosition.y > m_Range_ChildList.m_Min_Height)
            {
                currentPosition = new Vector3(currentPosition.x, m_Range_ChildList.m_Min_Height, 0);
            }
        }
        return currentPosition;
    }

    /// <summary>
    /// Converts widget edges into limits relative to this object's position at call time, then
    /// negates them, so the Max fields hold the lower bound and the Min fields the upper one.
    /// </summary>
    private void SetRange()
    {

        if (m_ChildList.Length == 0)
        {
            m_Range_ChildList.Set(0, 0, 0, 0);
        }
        else
        {
            // The accumulators start at 0 and only grow outward, so the resulting range always
            // contains 0. If every child is null or inactive, the range collapses to 0, as it does
            // for an empty list.
            float max_W = 0;
            float min_W = 0;
            float max_H = 0;
            float min_H = 0;

            for (int i = 0; i < m_ChildList.Length; i++)
            {
                if (m_ChildList[i] != null && m_ChildList[i].gameObject.activeSelf)
                {
                    // Each child's half-size is padded by 10% of the screen in pixels before
                    // scaling. Example with scale 1, a 1000-pixel-wide screen, half width 400 and
                    // this object at x 0: a child 200 wide at x 500 gives width 200, _max_W 300
                    // and _min_W 700. So max_W becomes 300, min_W stays 0, and x is limited to
                    // [-300, 0].
                    float width = ((m_ChildList[i].width * 0.5f) + Screen.width * 0.1f) * m_Root.transform.localScale.x;
                    float height = ((m_ChildList[i].height * 0.5f) + Screen.height * 0.1f) * m_Root.transform.localScale.y;

                    float _max_W = (m_ChildList[i].transform.position.x + width) - transform.position.x - m_WidthHalf;
                    float _min_W = (m_ChildList[i].transform.position.x - width) - transform.position.x + m_WidthHalf;

                    float _max_H = (m_ChildList[i].transform.position.y + height) - transform.position.y - m_HeightHalf;
                    float _min_H = (m_ChildList[i].transform.position.y - height) - transform.position.y + m_HeightHalf;

                    if (max_W < _max_W)
                    {
                        max_W = _max_W;
                    }
                    if (min_W > _min_W)
                    {
                        min_W = _min_W;
                    }
                    if (max_H < _max_H)
                    {
                        max_H = _max_H;
                    }
                    if (min_H > _min_H)
                    {
                        min_H = _min_H;
                    }
                }
            }
            m_Range_ChildList.Set(max_W * -1, min_W * -1, max_H * -1, min_H * -1);
        }

        //Set Background limit
        if (m_Background == null)
        {
            // Without a background, the background limit is switched off, overriding the
            // serialized flag.
            m_DragInBackground = false;
            m_Range_Background.Set(0, 0, 0, 0);
        }
        else
        {
            if (m_Background != null)
            {
                // Unlike the child list, there is no padding and no accumulation from 0. A
                // background smaller than the visible area therefore yields an inverted range,
                // which the clamp resolves to the upper value.
                float width = (m_Background.width * 0.5f) * m_Root.transform.localScale.x;
                float height = (m_Background.height * 0.5f) * m_Root.transform.localScale.y;

                float _max_W = (m_Background.transform.position.x + width) - transform.position.x - m_WidthHalf;
                float _min_W = (m_Background.transform.position.x - width) - transform.position.x + m_WidthHalf;

                float _max_H = (m_Background.transform.position.y + height) - transform.position.y - m_HeightHalf;
                float _min_H = (m_Background.transform.position.y - height) - transform.position.y + m_HeightHalf;
                m_Range_Background.Set(_max_W * -1, _min_W * -1, _max_H * -1, _min_H * -1);
            }
        }
    }

    /// <summary>
    /// Turns a pixel position into an offset from the screen centre, scaled by the root's transform
    /// scale and its pixelSizeAdjustment; the centre pixel maps to zero.
    /// </summary>
    private Vector3 GetSceenPosition(Vector2 mousePosition)
    {
        Vector3 inputPosition = mousePosition;

        Vector3 center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

        Vector3 position = inputPosition - center;
        position.x *= m_Root.transform.localScale.x;
        position.y *= m_Root.transform.localScale.y;
        return position * m_Root.pixelSizeAdjustment;
    }

    /// <summary>
    /// Bounds holder written only through Set. After SetRange, the m_Max_ values act as lower
    /// limits and the m_Min_ values as upper limits.
    /// </summary>
    private class ViewRange
    {
        public float m_Max_Width { get; private set; }
        public float m_Min_Width { get; private set; }
        public float m_Max_Height { get; private set; }
        public float m_Min_Height { get; private set; }

        public void Set(float max_W, float min_W, float max_H, float min_H)
        {
            m_Max_Width = max_W;
            m_Min_Width = min_W;
            m_Max_Height = max_H;
            m_Min_Height = min_H;
        }
    }
}
