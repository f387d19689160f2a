/*
 * Shows one slot of the combo input row: the fist type's icon and text, a frame that scales and
 * fades, and a success or error animation on a separate effect sprite. Init must run first,
 * because every later animation reads the colours, scales and duration it stores. Show sets up the
 * slot each time it is reused. ShowSuccess or ShowError then hides the frame and animates m_Effect
 * and m_Object. Tweens are started through CSCommonFunctionScript, and HOTween.Kill on the same
 * target first stops any tween still running from an earlier call.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class CSInterfaceGamecombineItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Object;

    [SerializeField]
    private UISprite m_Frame;

    [SerializeField]
    private UISprite m_Effect;

    [SerializeField]
    private UISprite m_Icon;

    [SerializeField]
    private UILabel m_Text;



    //  淡出顏色
    private Color m_ShowColor;

    //  連技成功色
    private Color m_SuccessColor;

    //  連技失敗色
    private Color m_ErrorColor;

    //  連技特效時間
    private float m_StateEffectTime;

    //	淡出一般按鈕大小
    private float m_NornalScale;

	//	淡出最後按鈕大小
    private float m_LastScale;

    //  成功效果大小
    private Vector3 m_SuccessScale;

    //  失敗效果大小
    private Vector3 m_ErrorScale;



    // 初始化
    public void Init( Color ShowColor , Color ErrorColor, Color SuccessColor, float NornalScale, float LastScale,  float StateEffectTime, float SuccessScale,  float ErrorScale)
    {
        m_ShowColor = ShowColor;
        m_SuccessColor = SuccessColor;
        m_ErrorColor = ErrorColor;
        m_StateEffectTime = StateEffectTime;

        m_NornalScale = NornalScale;
		m_LastScale = LastScale;
        // The single scale values from Init are turned into uniform Vector3 scales for the success
        // and error tweens.
        m_SuccessScale = new Vector3(SuccessScale, SuccessScale, SuccessScale);
        m_ErrorScale = new Vector3(ErrorScale, ErrorScale, ErrorScale);
    }

    public void Show(CSDatabase.FISTTYPE Type, float EffectTime, bool IsLast )
    {
        // 顯示裏物件
        gameObject.SetActive( true );

        // 設置動作為攻擊
        m_Icon.spriteName = CSGlobalScript.s_FightFistIcon( Type );
        m_Text.text = CSGlobalScript.s_FightFistText(Type);

        // 將外框顯示
        m_Frame.gameObject.SetActive( true );
        // Resets the frame scale, because an earlier Show may have left it scaled by
        // AlphaAndScale.
        m_Frame.transform.localScale = Vector3.one;

        // 隱藏效果
        m_Effect.gameObject.SetActive(false);

        // 執行表演
        if( EffectTime != 0.0f )
        {
            // 淡入效果
            m_Object.alpha = 0.0f;
            HOTween.Kill(m_Object);
            // m_Object is first set fully transparent and then fades in to 1 over 0.4 s.
            CSCommonFunctionScript.AlphaBlending(m_Object, 0.4f, 1.0f);

            // 淡出效果
            HOTween.Kill(m_Frame);

            if( IsLast == false)
            {
                // The frame scales to m_NornalScale, or to m_LastScale for the last slot, over the
                // full EffectTime.
                CSCommonFunctionScript.AlphaAndScale(m_Frame, 0.5f, m_NornalScale, EffectTime);
            }
            else
            {
                // 最後一個大小不同
                CSCommonFunctionScript.AlphaAndScale(m_Frame, 0.5f, m_LastScale, EffectTime);
            }
            // The colour change to m_ShowColor fills the second half of the effect. With an
            // EffectTime of 1, it runs from 0.5 s to 1 s.
            CSCommonFunctionScript.ColorTo(m_Frame, m_ShowColor, EffectTime * 0.5f, delayTime: EffectTime * 0.5f);
        }
    }

    /// <summary>
    /// Stops any running tween on the effect sprite and resets its colour, scale and alpha, so
    /// every success or error animation starts from the same state.
    /// </summary>
    private void InitEffect()
    {
        HOTween.Kill(m_Effect);

        m_Effect.gameObject.SetActive( true );
        m_Effect.color = Color.white;
        m_Effect.transform.localScale = Vector3.one;
        m_Effect.alpha = 1.0f;
    }

    // 顯示成功
    public void ShowSuccess()
    {
        m_Frame.gameObject.SetActive( false );

        // The success animation is split 30/70. With a StateEffectTime of 1, m_Object and the
        // effect grow to the success scale over 0.3 s. The callback on m_Object's tween then runs
        // ShowSuccess_1, which shrinks them back over 0.7 s.
        float showTimer = m_StateEffectTime * 0.3f;
        CSCommonFunctionScript.LocalScaleTo(m_Object.transform, m_SuccessScale, showTimer, callback: ShowSuccess_1);

        InitEffect();
        CSCommonFunctionScript.LocalScaleTo(m_Effect.transform, m_SuccessScale, showTimer);
        CSCommonFunctionScript.ColorTo(m_Effect, m_SuccessColor, showTimer);
    }

    public void ShowSuccess_1()
    {
        float showTimer = m_StateEffectTime * 0.7f;
        CSCommonFunctionScript.LocalScaleTo(m_Object.transform, Vector3.one, showTimer);
        CSCommonFunctionScript.LocalScaleTo(m_Effect.transform, Vector3.one, showTimer);
        // Fades the effect from the success colour back to white while it shrinks.
        CSCommonFunctionScript.ColorTo(m_Effect, Color.white, showTimer);
    }
    
    // 顯示失敗
    public void ShowError()
    {
        m_Frame.gameObject.SetActive(false);

        // Shakes m_Object along Y by 20 for the whole state-effect time while the effect grows to
        // the error scale and turns the error colour.
        CSCommonFunctionScript.Shake(m_Object.transform, m_StateEffectTime, new Vector3(0.0f, 20.0f, 0.0f));

        InitEffect();
        CSCommonFunctionScript.LocalScaleTo(m_Effect.transform, m_ErrorScale, m_StateEffectTime);
        CSCommonFunctionScript.ColorTo(m_Effect, m_ErrorColor, m_StateEffectTime);
    }

    public void Hide()
    {
        gameObject.SetActive( false );
    }
};
