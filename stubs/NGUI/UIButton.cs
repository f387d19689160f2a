// Stand-in for NGUI (UIButton): runs its onClick handlers on the "OnClick" message, and shows the sprite of its state.
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    string mNormalSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            if (state == State.Normal)
            {
                SetSprite(value);
            }
        }
    }

    // What a click does: sent by the input, or by a test, as gameObject.SendMessage("OnClick").
    void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        SetSprite(state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : mNormalSprite);
    }

    void SetSprite(string spriteName)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(spriteName))
        {
            sprite.spriteName = spriteName;
        }
    }
}

public class UIButtonMessage : UnityEngine.MonoBehaviour
{
}
