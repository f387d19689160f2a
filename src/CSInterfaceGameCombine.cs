/*
 * Drives a row of combo-input items and a button sprite. Awake hands each item the shared colors,
 * scales and timing, then hides them all through Clear. Callers show items one index at a time and
 * mark each as success or error, and CombineSuccess later fades the button out. Show resets the
 * button's alpha and scale before showing its item.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSInterfaceGameCombine : MonoBehaviour
{
    #region SerializeField

    /// <summary>
    /// UI物件
    /// </summary>
    [SerializeField]
    CSInterfaceGamecombineItem[] m_Item;

    /// <summary>
    /// 特效物件
    /// </summary>
    [SerializeField]
    UISprite m_ButtonObject;

    /// <summary>
    /// 附著物件
    /// </summary>
    [SerializeField]    
    GameObject m_TextAttachCombine;

    [SerializeField]
    CSPlayEffect m_Text_Combine;

    [SerializeField]
    Color m_ShowColor;

    [SerializeField]
    Color m_SuccessColor;

    [SerializeField]
    Color m_ErrorColor;

    [SerializeField]
    float m_StateEffectTime;

    [SerializeField]
    float m_NornalScale;

    [SerializeField]
    float m_LastScale;

    [SerializeField]
    float m_SuccessScale;

    [SerializeField]
    float m_ErrorScale;

    #endregion

    void Awake()
    {
        foreach (CSInterfaceGamecombineItem data in m_Item)
        {
            data.Init(m_ShowColor, m_ErrorColor, m_SuccessColor, m_NornalScale, m_LastScale, m_StateEffectTime, m_SuccessScale, m_ErrorScale);
        }

        Clear();
    }

    /// <summary>
    /// 顯示
    /// </summary>    
    public void Show(int Index, CSDatabase.FISTTYPE Type, float EffectTime, bool IsLast)
    {        
        // Indexes past the last item are ignored. ShowSuccess and ShowError have no such check, so
        // their index must be in range.
        if (Index < m_Item.Length)
        {
            m_ButtonObject.alpha = 1;
            m_ButtonObject.transform.localScale = Vector3.one;
            m_Item[Index].Show(Type, EffectTime, IsLast);
        }
    }

    /// <summary>
    /// 顯示成功狀態
    /// </summary>
    /// <param name="Index"></param>
    public void ShowSuccess(int Index)
    {
        m_Item[Index].ShowSuccess();
    }

    /// <summary>
    /// 顯示錯誤狀態
    /// </summary>
    /// <param name="Index"></param>
    public void ShowError(int Index)
    {
        m_Item[Index].ShowError();
    }

    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {        
        foreach (CSInterfaceGamecombineItem data in m_Item)
        {
            data.Hide();
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayEffect()
    {
        // The clone attaches to m_TextAttachCombine when one is set, otherwise to this object.
        if (m_TextAttachCombine != null)
        {
            m_Text_Combine.PlayClone(null, m_TextAttachCombine, true, true);
        }
        else
        {
            m_Text_Combine.PlayClone(null, this.gameObject, true, true);
        }
    }

    /// <summary>
    /// 連段成功
    /// </summary>
    public void CombineSuccess()
    {
        // Invoke looks the method up by name, so renaming SuccessFadeOut breaks this without a
        // compile error. With m_StateEffectTime at 0.6 the fade starts after 0.3 seconds.
        Invoke("SuccessFadeOut", m_StateEffectTime * 0.5f);        
    }

    void SuccessFadeOut()
    {        
        // The scale grows to 2 while alpha drops to 0 over the same m_StateEffectTime, so the
        // button swells as it fades.
        CSCommonFunctionScript.LocalScaleTo(m_ButtonObject.transform, new Vector3(2f, 2f, 2f), m_StateEffectTime, EaseType.EaseInSine);
        CSCommonFunctionScript.AlphaBlending(m_ButtonObject, m_StateEffectTime, 0f, null, 0f, EaseType.EaseOutSine);
    }
}
