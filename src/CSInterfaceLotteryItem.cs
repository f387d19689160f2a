/*
 * Configures one lottery purchase button from m_Type and m_Times, and forwards clicks to
 * CSInterfaceLottery.Lottery with its cost data and itself. Start sets localized title, button and
 * note text, and looks up the cost by type and index. While
 * CSDataCenter.s_instance.m_LotteryWithFree is true, FixedUpdate refreshes the price every physics
 * step. For single draws it also works out m_State from remaining free draws and the cooldown,
 * then rewrites the labels to match.
 */
using UnityEngine;

public class CSInterfaceLotteryItem : MonoBehaviour
{
    [SerializeField]
    private CSInterfaceLottery m_InterfaceLottery;

    [SerializeField]
    private CSInterfaceLotteryBase m_InterfaceLotteryBase;

    [SerializeField]
    private CSInterfaceLottery.LotteryType m_Type;

    [SerializeField]
    private CSInterfaceLottery.LotteryTimes m_Times;

    [SerializeField]
    private UILabel m_Title;

    [SerializeField]
    private UILabel m_Note;

    [SerializeField]
    private UILabel m_CostValue;

    [SerializeField]
    private UILabel m_CostBtnText;

    /// <summary>
    /// Set once in Start; FixedUpdate reads m_Cost from it.
    /// </summary>
    private CSDatabase.CSCostData m_CostData;

    /// <summary>
    /// Recomputed in FixedUpdate only for single Normal and Virtual draws; other tiles keep
    /// whatever value it already had.
    /// </summary>
    public LotteryState m_State;

    void Start()
    {
        string _Title = string.Empty;
        string _CostBtnText = string.Empty;
        string _Note = string.Empty;

        // Only Normal and Virtual types get title, button and note text.
        if (m_Type == CSInterfaceLottery.LotteryType.Normal)
        {
            if (m_Times == CSInterfaceLottery.LotteryTimes.One)
            {
                _Title = Localization.Get("Lottery_One");
                _CostBtnText = Localization.Get("Lottery_BuyOne");
                _Note = Localization.Get("Lottery_FreeTimes");

                // The free-draw note shows only when the data center reports that free draws are
                // on.
                if (m_Note != null)
                {
                    m_Note.gameObject.SetActive(CSDataCenter.s_instance.m_LotteryWithFree);
                }
                // For each type, index 0 is the single-draw cost and index 1 the ten-draw cost.
                m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 0, true);
            }
            else if (m_Times == CSInterfaceLottery.LotteryTimes.Ten)
            {
                _Title = Localization.Get("Lottery_Ten");
                _CostBtnText = Localization.Get("Lottery_BuyTen");
                _Note = Localization.Get("Lottery_TenNoteItem");
                m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Normal, 1, true);
            }
        }
        else if (m_Type == CSInterfaceLottery.LotteryType.Virtual)
        {
            if (m_Times == CSInterfaceLottery.LotteryTimes.One)
            {
                _Title = Localization.Get("Lottery_One");
                _CostBtnText = Localization.Get("Lottery_BuyOne");
                _Note = Localization.Get("Lottery_FreeTimes");

                if (m_Note != null)
                {
                    m_Note.gameObject.SetActive(CSDataCenter.s_instance.m_LotteryWithFree);
                }
                m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Virtual, 0, true);
            }
            else if (m_Times == CSInterfaceLottery.LotteryTimes.Ten)
            {
                _Title = Localization.Get("Lottery_Ten");
                _CostBtnText = Localization.Get("Lottery_BuyTen");
                _Note = Localization.Get("Lottery_TenNoteEquip");
                m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Virtual, 1, true);
            }
        }
        else if(m_Type == CSInterfaceLottery.LotteryType.Choice)
        {
            // Choice and Cosplay share the Lottery_Choice cost table at indexes 0 and 1, and leave
            // their title, button and note text empty.
            m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Choice, 0, true);
        }
        else if (m_Type == CSInterfaceLottery.LotteryType.Cosplay)
        {
            m_CostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.Lottery_Choice, 1, true);
        }

        // Optional labels are null-checked, while m_CostValue is written without a check.
        if (m_Title != null)
        {
            m_Title.text = _Title;
        }

        if (m_CostBtnText != null)
        {
            m_CostBtnText.text = _CostBtnText;
        }

        if (m_Note != null)
        {
            m_Note.text = _Note;
        }
        
        // Without cost data, the price label is blanked.
        if (m_CostData != null)
        {
            m_CostValue.text = m_CostData.m_Cost.ToString();
        }
        else
        {
            m_CostValue.text = string.Empty;
        }        
    }

    void FixedUpdate()
    {
        // Nothing here runs unless free draws are enabled.
        if (!CSDataCenter.s_instance.m_LotteryWithFree)
            return;

        m_CostValue.text = m_CostData.m_Cost.ToString();

        // Choice tiles stop after the price refresh; Cosplay tiles continue, but only Normal and
        // Virtual single draws change m_State or _Time.
        if (m_Type == CSInterfaceLottery.LotteryType.Choice)
            return;

        long _Time = 0;

        if (m_Times == CSInterfaceLottery.LotteryTimes.One)
        {
            if (m_Type == CSInterfaceLottery.LotteryType.Normal)
            {
                // A Normal single draw first needs a remaining free count. With one left, a
                // positive cooldown means InCD and zero means Free; for example, 2 free draws and
                // 0 seconds gives Free with the title showing 2.
                if (CSDataCenter.s_instance.m_LotteryTimes_Normal > 0)
                {
                    m_Title.text = Localization.Get("Lottery_FreeTimes").Replace("##", CSDataCenter.s_instance.m_LotteryTimes_Normal.ToString());
                    _Time = CSDataCenter.s_instance.GetLotteryFreeTime(CSInterfaceLottery.LotteryType.Normal);

                    if (_Time > 0)
                    {
                        m_State = LotteryState.InCD;
                    }
                    else
                    {
                        m_State = LotteryState.Free;
                    }
                }
                else
                {
                    m_Title.text = Localization.Get("Lottery_NoFreeTimes");
                    m_State = LotteryState.NoFree;
                }
            }
            else if (m_Type == CSInterfaceLottery.LotteryType.Virtual)
            {
                // Virtual single draws have no free count, so the cooldown alone picks InCD or
                // Free.
                m_Title.text = Localization.Get("Lottery_One");
                _Time = CSDataCenter.s_instance.GetLotteryFreeTime(CSInterfaceLottery.LotteryType.Virtual);
                if (_Time > 0)
                {
                    m_State = LotteryState.InCD;
                }
                else
                {
                    m_State = LotteryState.Free;
                }
            }
        }

        // InCD formats the remaining cooldown into the "##" of the Lottery_FreeTime note.
        if (m_State == LotteryState.InCD)
        {
            string _Time_Str = CSCommonFunctionScript.TimeLongToString(_Time, 3);
            string _Note = Localization.Get("Lottery_FreeTime");
            m_Note.text = _Note.Replace("##", _Time_Str);
            m_CostBtnText.text = Localization.Get("Lottery_BuyOne");
        }
        else if (m_State == LotteryState.Free)
        {
            // Free replaces the price with the localized free text.
            m_CostValue.text = Localization.Get("Lottery_Free");
            m_Note.text = Localization.Get("Lottery_Free");
        }
        else if (m_State == LotteryState.NoFree)
        {
            // NoFree restores the buy label and shows a general note.
            m_Note.text = Localization.Get("Lottery_Note");
            m_CostBtnText.text = Localization.Get("Lottery_BuyOne");
        }
    }

    public void ClickButton()
    {
        m_InterfaceLottery.Lottery(m_Type, m_Times, m_CostData,this);
    }
}
