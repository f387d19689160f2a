/*
 * Item slot with plus and minus controls for choosing how many of an owned item to exchange. Show
 * loads the record, the per-unit value, the starting count and the callback, then redraws every
 * widget. Press handlers set a flag that Update turns into repeated clicks once the press has
 * lasted longer than 0.2 seconds; release or drag-over clears that flag. Each click that changes
 * the count keeps it between 0 and Amount, redraws the count text and notifies the callback.
 */
using System;
using UnityEngine;

public class CSItemCount : CSItemBase
{
    [SerializeField]
    private UILabel m_TxtValue;
    [SerializeField]
    private UISprite m_ImgName;
    [SerializeField]
    private GameObject m_BtnSubtract;
    [SerializeField]
    private GameObject m_Mask;

    private int m_ExchangeCount;
    public int ExchangeCount { get { return m_ExchangeCount; } }

    private int m_ExchangeValue;
    public int ExchangeValue { get { return m_ExchangeValue; } }

    /// <summary>
    /// Example: a count of 3 at a value of 50 gives 150.
    /// </summary>
    public int TotalExchangeValue { get { return m_ExchangeCount * m_ExchangeValue; } }

    private bool m_IsAddition;
    private bool m_IsShowName;
    private bool m_IsSubtract;
    /// <summary>
    /// Both press modes share this timer, and every press, release and drag-over resets it. A held
    /// button waits 0.2 s and then clicks on every frame, because the timer is not reset after each
    /// click.
    /// </summary>
    private float m_PressTimer;

    private Action<CSItemCount> m_EventCallback;

    public void Show(CSDatabase.BaseInfo info, int exchangeValue, int exchangeCount, Action<CSItemCount> eventCallback)
    {
        m_Info = info;
        m_ExchangeValue = exchangeValue;
        m_ExchangeCount = exchangeCount;
        m_EventCallback = eventCallback;

        ShowBase();
    }

    public void Show(string infoId, int exchangeValue, int exchangeCount, Action<CSItemCount> eventCallback)
    {
        ParseInfo(infoId);
        m_ExchangeValue = exchangeValue;
        m_ExchangeCount = exchangeCount;
        m_EventCallback = eventCallback;

        ShowBase();
    }

    private void ShowBase()
    {
        // Shows the per-unit value with a plus sign, e.g. 50 becomes "+50".
        m_TxtValue.text = "+" + m_ExchangeValue.ToString();

        SetImgFragment();
        SetImgFrame();
        SetImgIcon();
        SetButtonSubtract();
        SetTxtName();
        SetTxtCount();

        // Clears any held-button state left from a previous Show, so a reused slot does not keep
        // repeating.
        m_IsAddition = false;
        m_IsSubtract = false;
        ShowName(false);
    }

    private void Update()
    {
        if (m_IsAddition)
        {
            m_PressTimer += Time.deltaTime;
            if (m_PressTimer > 0.2f)
            { EvantClick_Addition(); }
        }

        if (m_IsSubtract)
        {
            m_PressTimer += Time.deltaTime;
            if (m_PressTimer > 0.2f)
            { EvantClick_Subtract(); }
        }
    }

    public void EvantPress_Addition()
    {
        m_IsAddition = true;
        m_PressTimer = 0f;
        ShowName(true);
    }
    public void EvantRelease_Addition()
    {
        m_IsAddition = false;
        m_PressTimer = 0f;
        ShowName(false);
    }
    public void EvantClick_Addition()
    {
        // Items with no stock cannot be chosen, and Amount caps the count: with Amount 4 the count
        // stops at 4. The callback fires only when the count actually changes.
        if (m_Info.Amount <= 0)
        { return; }

        if (m_ExchangeCount < m_Info.Amount)
        {
            m_ExchangeCount++;
            SetTxtCount();

            if (m_EventCallback != null)
            {
                m_EventCallback(this);
            }
        }

        // Runs even when the count did not change, so the minus button and the name display stay
        // in step with the count.
        SetButtonSubtract();
    }

    public void EvantPress_Subtract()
    {
        m_IsSubtract = true;
        m_PressTimer = 0f;
        ShowName(true);
    }
    public void EvantRelease_Subtract()
    {
        m_IsSubtract = false;
        m_PressTimer = 0f;
        ShowName(false);
    }
    public void EvantClick_Subtract()
    {
        if (m_Info.Amount <= 0)
        { return; }

        if (m_ExchangeCount > 0)
        {
            m_ExchangeCount--;
            SetTxtCount();

            if (m_EventCallback != null)
            {
                m_EventCallback(this);
            }
        }

        SetButtonSubtract();
    }

    public void EvantDragOver()
    {
        m_IsSubtract = false;
        m_IsAddition = false;
        m_PressTimer = 0f;
    }
    
    private void SetButtonSubtract()
    {
        // While the name is showing, it stays visible only if at least one unit is chosen.
        if (m_IsShowName) { ShowName(m_ExchangeCount > 0); }
        // At zero, any held press is dropped so that Update stops repeating.
        if (m_ExchangeCount <= 0)
        {
            m_IsSubtract = false;
            m_IsAddition = false;
            m_PressTimer = 0f;
        }
        m_BtnSubtract.gameObject.SetActive(m_ExchangeCount > 0);
    }

    /// <summary>
    /// Hides the base version. It shows chosen/owned, e.g. "2/5", or only the owned amount when
    /// nothing is chosen, and it masks the slot when nothing is owned or there is no record.
    /// </summary>
    new private void SetTxtCount()
    {
        if (m_Info != null)
        {
            m_Mask.SetActive(m_Info.Amount == 0);
            if (m_ExchangeCount > 0)
            {
                TxtCount.text = m_ExchangeCount + "/" + m_Info.Amount;
            }
            else
            {
                TxtCount.text = m_Info.Amount.ToString();
            }
        }
        else
        {
            TxtCount.text = string.Empty;
            m_Mask.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike EvantClick_Subtract, this lowers the count without firing the callback or updating
    /// the minus button.
    /// </summary>
    public void SubtractExchangeCount()
    {
        if (m_ExchangeCount > 0)
        {
            m_ExchangeCount--;
            SetTxtCount();
        }
    }

    private void ShowName(bool enable)
    {
        m_IsShowName = enable;
        m_ImgName.gameObject.SetActive(enable);
        TxtName.gameObject.SetActive(enable);
    }
}
