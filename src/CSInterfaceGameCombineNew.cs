/*
 * Shows one combo's command sequence on the newer UI. InitData resets the button, turns on one
 * item per command, gives each the delay tied to the command before it, then shows this object.
 * Callers then drive items by index with Begin, ShowSuccess and ShowError, and CombineSuccess
 * fades the button out after a delay. Hide, Show and IsShow work on the separate m_Object, not on
 * this component's own object, which Start switches off at startup and InitData switches back on.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 遊戲 - 連技專用，用於新UI的方法
/// </summary>
public class CSInterfaceGameCombineNew : MonoBehaviour
{
    #region SerializeField

    /// <summary>
    /// UI物件
    /// </summary>
    [SerializeField]
    CSInterfaceGamecombineItemNew[] m_Item;

    /// <summary>
    /// 關閉物件
    /// </summary>
    [SerializeField]
    GameObject m_Object;

    /// <summary>
    /// 按鈕物件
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

    /// <summary>
    /// 秀出顏色
    /// </summary>
    [SerializeField]
    Color m_ShowColor;

    /// <summary>
    /// 成功顏色
    /// </summary>
    [SerializeField]
    Color m_SuccessColor;

    /// <summary>
    /// 錯誤顏色
    /// </summary>
    [SerializeField]
    Color m_ErrorColor;

    /// <summary>
    /// 狀態消失時間
    /// </summary>
    [SerializeField]
    float m_StateEffectTime;

    /// <summary>
    /// 普通比例
    /// </summary>
    [SerializeField]
    float m_NornalScale;

    /// <summary>
    /// 最後比例
    /// </summary>
    [SerializeField]
    float m_LastScale;

    /// <summary>
    /// 成功比例
    /// </summary>
    [SerializeField]
    float m_SuccessScale;

    /// <summary>
    /// 失敗比例
    /// </summary>
    [SerializeField]
    float m_ErrorScale;

    #endregion

    void Awake()
    {
        foreach (CSInterfaceGamecombineItemNew data in m_Item)
        {
            // Items get the shared colors, scales and timing once here; InitData later supplies
            // only per-command data.
            data.Init(m_ShowColor, m_ErrorColor, m_SuccessColor, m_NornalScale, m_LastScale, m_StateEffectTime, m_SuccessScale, m_ErrorScale);
        }
    }

    // Use this for initialization
    void Start ()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化資料
    /// </summary>
    /// <param name="CombineData"></param>
    public void InitData(CSDatabase.CSCombineData CombineData)
    {
        // Killing tweens on both the sprite and its transform stops a fade or scale left running
        // by SuccessFadeOut, which would otherwise overwrite the alpha and scale reset below.
        HOTween.Kill(m_ButtonObject);
        HOTween.Kill(m_ButtonObject.transform);

        m_ButtonObject.alpha = 1;
        m_ButtonObject.transform.localScale = Vector3.one;

        //先全部關閉
        foreach (CSInterfaceGamecombineItemNew data in m_Item)
        {
            data.gameObject.SetActive(false);
        }

        // Commands map to items by position, so the command count must not exceed m_Item.Length.
        for(int i = 0; i < CombineData.m_Command.Count; ++i)
        {
            m_Item[i].gameObject.SetActive(true);

            CSDatabase.FISTTYPE Type = CombineData.m_Command[i];
            float EffectTime = 0f;
            if (i > 0)
            {
                // The delay comes from the previous command's enum value minus one. For example,
                // if command 0 has value 2, item 1 gets m_CombineIntervalTime[1]. The first item
                // always gets 0.
                EffectTime = CSDataCenter.s_instance.m_CombineIntervalTime[(int)CombineData.m_Command[i - 1] - 1];
            }

            // Only the final command is flagged as last.
            if(i == CombineData.m_Command.Count - 1)
            {
                m_Item[i].InitData(Type, EffectTime, true);    
            }
            else
            {
                m_Item[i].InitData(Type, EffectTime, false);
            }                     
        }

        gameObject.SetActive(true);
    }    

    /// <summary>
    /// 出手
    /// </summary>
    public void Begin(int Index)
    {
        // Out-of-range indexes are ignored here but not in ShowSuccess or ShowError.
        if (Index < m_Item.Length)
        {
            m_Item[Index].Begin();            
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
        foreach (CSInterfaceGamecombineItemNew data in m_Item)
        {
            data.Clear();
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    public void PlayEffect()
    {
        if (m_TextAttachCombine != null)
        {
            m_Text_Combine.PlayClone(null, m_TextAttachCombine, true, true);
        }
        else if (this.gameObject != null)
        {
            m_Text_Combine.PlayClone(null, this.gameObject, true, true);
        }        
    }

    /// <summary>
    /// 連段成功
    /// </summary>
    public void CombineSuccess()
    {
        // Invoke finds SuccessFadeOut by name, and the fade begins after half of
        // m_StateEffectTime.
        Invoke("SuccessFadeOut", m_StateEffectTime * 0.5f);
    }

    void SuccessFadeOut()
    {
        CSCommonFunctionScript.LocalScaleTo(m_ButtonObject.transform, new Vector3(2f, 2f, 2f), m_StateEffectTime, EaseType.EaseInSine);
        CSCommonFunctionScript.AlphaBlending(m_ButtonObject, m_StateEffectTime, 0f, null, 0f, EaseType.EaseOutSine);
    }

    public void Hide()
    {
        m_Object.SetActive(false);
    }

    public void Show()
    {
        m_Object.SetActive(true);
    }

    /// <summary>
    /// 取得顯示狀態
    /// </summary>
    /// <returns></returns>
    public bool IsShow()
    {
        // activeSelf reports m_Object's own flag, so this can be true while a parent is inactive.
        return m_Object.activeSelf;
    }
}
