/*
 * Data record for one in-app purchase item; GetDescription picks a localized template from the
 * item's fields and fills "##" and "@@" with numbers, optionally wrapped in the NGUI colour tags
 * "[FFC800]…[-]".
 */
using UnityEngine;

public class CSIAP
{
    public string m_ID; //id
    public string m_ItemName; // 物品名稱
    public string m_Description; // 物品描述
    public int m_Value_First; // value 1st
    public float m_Bonus_First; // bonus 1st
    public float m_Bonus; // bonus
    public int m_Value_Second; // value 2nd
    public int m_IsMonth; // 30 天卡 7 週卡
    public string m_Icon; // 圖示
    public bool m_IsRibbon; // 推薦綴飾
    public bool m_IsOnSale; // 已下架
    public bool m_IsHide; // 隱藏
    public int m_ActivityAdd; // 活動加成
    public string m_Note; // 備註
    public float m_Price; // 價格
    public string m_orderID; // orderid
    public string m_orderID_AD; // android orderid
    public string m_orderID_Dataeye;
    public int m_TempCoin;

    /* Get Description */
    public string GetDescription(bool IsUseColor)
    {
        string _Description = string.Empty;

        // For timed cards, 30 returns the IAP_MonthItem text as is; any other positive value, such
        // as 7, uses IAP_WeekItem, with ## set to m_Value_First and @@ set to m_IsMonth.
        if (m_IsMonth > 0)
        {
            if (CSDataCenter.s_instance.Month > 0)
            {
                _Description = Localization.Get("IAP_MonthLast");
            }
            if (m_IsMonth == 30)
            {
                return Localization.Get("IAP_MonthItem");
            }
            else
            {
                _Description = Localization.Get("IAP_WeekItem");
                if (IsUseColor)
                {
                    _Description = _Description.Replace("##", "[FFC800]" + m_Value_First.ToString() + "[-]");
                    return _Description.Replace("@@", "[FFC800]" + m_IsMonth.ToString() + "[-]");
                }
                else
                {
                    _Description = _Description.Replace("##", m_Value_First.ToString());
                    return _Description.Replace("@@", m_IsMonth.ToString());
                }
            }
        }

        if (CSDataCenter.s_instance.CheckIsFirstIap(m_ID) == false)
        {
            // When CheckIsFirstIap returns false, the text shows m_Value_First, using IAP_First if
            // m_Bonus_First is positive and IAP_Second otherwise.
            _Description = m_Bonus_First > 0 ? Localization.Get("IAP_First") : Localization.Get("IAP_Second");

            if (IsUseColor)
            {
                return _Description.Replace("##", "[FFC800]" + m_Value_First.ToString() + "[-]");
            }
            return _Description.Replace("##", m_Value_First.ToString());
        }

        // Otherwise an activity bonus fills @@ with m_ActivityAdd before ## gets m_Value_Second; a
        // template without a placeholder comes back unchanged from Replace.
        if (m_ActivityAdd > 0)
        {
            _Description = Localization.Get("IapAddCoin");
            _Description = IsUseColor ? _Description.Replace("@@", "[FFC800]" + m_ActivityAdd.ToString() + "[-]") : _Description.Replace("@@", m_ActivityAdd.ToString());
        }
        else
        {
            _Description = Localization.Get("IAP_Second");
        }

        if (IsUseColor)
        {
            // With colour on, a m_Value_Second of 300 is inserted as "[FFC800]300[-]".
            return _Description.Replace("##", "[FFC800]" + m_Value_Second.ToString() + "[-]");
        }
        return _Description.Replace("##", m_Value_Second.ToString());
    }
}
