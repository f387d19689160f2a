/*
 * Masks the screen around a tutorial target and can show a click effect over it. The mask is
 * either one full-screen sprite or four strips plus a centre piece laid out around a BoxCollider.
 * m_Object acts as the collision blocker and is switched separately through SetCollisionActive.
 */
using UnityEngine;

public class CSTutorialMaskScript : MonoBehaviour
{
	public GameObject m_Object;
	public UISprite m_MaskFull;
	public UITexture m_MaskTop;
	public UITexture m_MaskBottom;
	public UITexture m_MaskLeft;
	public UITexture m_MaskRight;
	public UITexture m_MaskCenter;

    public GameObject m_EffectPrefab;
    GameObject m_Effect;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Instantiates the click effect once and parents it under this mask. Its render queue targets
    /// the gesture manager's depth and its widgets are set to depth 100. The collision object and
    /// the effect both start inactive until a step turns them on.
    /// </summary>
    void Init()
    {
        if (m_Effect == null)
        {
            m_Effect = Instantiate(m_EffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            m_Effect.transform.parent = gameObject.transform;

            foreach(RenderQueueModifier m in m_Effect.gameObject.GetComponentsInChildren<RenderQueueModifier>())
            {
                m.m_target = CSGestureManager.s_instance.m_TargetDepth;
            }

            foreach(UISprite s in m_Effect.gameObject.GetComponentsInChildren<UISprite>())
            {
                s.depth = 100;
            }

            foreach (UITexture t in m_Effect.gameObject.GetComponentsInChildren<UITexture>())
            {
                t.depth = 100;
            }



            m_Object.SetActive(false);
            m_Effect.SetActive(false);
        }
    }

    /// <summary>
    /// Turns off both the strip layout and the full-screen sprite, clearing all masking.
    /// </summary>
    public void Hide()
    {
        ShowOrHide(false);
        SetFullMask(false);
    }

    public void SetFullMask(bool isshow)
    {
        m_MaskFull.gameObject.SetActive(isshow);
    }

    public void ShowOrHide(bool isshow)
    { 
        m_MaskTop.gameObject.SetActive(isshow);
        m_MaskBottom.gameObject.SetActive(isshow);
        m_MaskLeft.gameObject.SetActive(isshow);
        m_MaskRight.gameObject.SetActive(isshow);
        m_MaskCenter.gameObject.SetActive(isshow);

        m_Effect.gameObject.SetActive(isshow);

        
    }

    public void SetCollisionActive(bool Active)
    {
        m_Object.SetActive(Active);
    }

    /// <summary>
    /// Zero is replaced with 0.01, so the mask pieces are never given an alpha of exactly zero. All
    /// six pieces share the same alpha.
    /// </summary>
    public void SetMaskAlpha(float Alpha)
    {
        if (Alpha == 0.0f)
        {
            Alpha = 0.01f;
        }
        m_MaskFull.alpha = Alpha;
        m_MaskTop.alpha = Alpha;
        m_MaskBottom.alpha = Alpha;
        m_MaskLeft.alpha = Alpha;
        m_MaskRight.alpha = Alpha;
        m_MaskCenter.alpha = Alpha;
    }

    public void ShowFullMask()
    {
        SetFullMask(true);
        ShowOrHide(false);
    }

    /// <summary>
    /// Lays the strips around the box. Example: a 200x80 box whose position plus the anchor is
    /// (100,50) gives a top strip at (100,90) and a bottom strip at (100,10), each 200 wide. The
    /// left strip sits at x=0 and the right strip at x=200, both with y fixed at 0. The centre
    /// piece covers the box itself. The effect is placed at the box's parent position plus its own
    /// position, without the anchor offset.
    /// </summary>
    public void ShowButtonMask(BoxCollider Box, UIAnchor Anchor, bool ShowClickEffect = true, CSMaskCenter MaskCenter = null)
    {
        SetFullMask(false);
        ShowOrHide(true);

        Vector3 ClickPosition = Box.gameObject.transform.localPosition + Anchor.transform.localPosition;

        m_MaskTop.width = (int)Box.size.x;
        m_MaskBottom.width = (int)Box.size.x;

        float width = Box.size.x * 0.5f;
        float height = Box.size.y * 0.5f;

        m_MaskTop.transform.localPosition = (ClickPosition + new Vector3(0, height, 0));
        m_MaskBottom.transform.localPosition = (ClickPosition + new Vector3(0, -height, 0));
        m_MaskLeft.transform.localPosition = new Vector3(ClickPosition.x - width, 0, 0);
        m_MaskRight.transform.localPosition = new Vector3(ClickPosition.x + width, 0, 0);

        m_Effect.SetActive(ShowClickEffect);

        m_Effect.transform.localPosition = new Vector3((Box.transform.parent).transform.localPosition.x + Box.transform.localPosition.x,
            (Box.transform.parent).transform.localPosition.y + Box.transform.localPosition.y, (Box.transform.parent).transform.localPosition.z + Box.transform.localPosition.z);

        m_MaskCenter.transform.localPosition = (ClickPosition);
        m_MaskCenter.width = (int)Box.size.x;
        m_MaskCenter.height = (int)Box.size.y;

       // Without a CSMaskCenter, the centre piece keeps whatever sprite type it already had.
       if (MaskCenter == null)
           return;

       switch(MaskCenter.m_Shape)
       {
           case CSMaskCenter.Shape.Simple:
               m_MaskCenter.type = UIBasicSprite.Type.Simple;
               break;
           case CSMaskCenter.Shape.Sliced:
               m_MaskCenter.type = UIBasicSprite.Type.Sliced;
               m_MaskCenter.border = new Vector4(16, 16, 16, 16);
               break;
       }
    }
}
