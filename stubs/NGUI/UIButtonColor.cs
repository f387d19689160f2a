// Stand-in for NGUI (UIButtonColor): a button state and the colour it gives the widget of its object.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    bool mInit;
    bool mEnabled = true;
    Color mDefaultColor;
    State mState = State.Normal;

    // The widget's own colour until set.
    public Color defaultColor
    {
        get
        {
            Init();
            return mDefaultColor;
        }
        set
        {
            Init();
            mDefaultColor = value;
        }
    }

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    // Not while the component itself is disabled, as in NGUI.
    public bool isEnabled
    {
        get { return mEnabled && enabled; }
        set
        {
            mEnabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    void Init()
    {
        if (!mInit)
        {
            mInit = true;
            UIWidget widget = GetComponent<UIWidget>();
            mDefaultColor = widget != null ? widget.color : Color.white;
        }
    }

    public virtual void SetState(State state, bool instant)
    {
        Init();
        mState = state;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor;
        }
    }
}
