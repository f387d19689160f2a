/*
 * Runs one preselected punch combo and reports its progress to CSInterfaceGameCombineNew.
 * InitRamdom picks the combo: the first one during the BoxingCombo tutorial, a random one
 * otherwise. It stays selected across clears until InitRamdom runs again. Input counts only while
 * CanUse is set or a combo is under way (m_IsUsing). A wrong punch or a missed timer shows an
 * error and clears after a delay, while finishing the combo sets the success flag and turns CanUse
 * off. In the tutorial, errors rerun the tutorial step and repeated errors offer a skip button.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSCombinationPunchNew : MonoBehaviour 
{
    public static CSCombinationPunchNew s_instance;
    public CSInterfaceGameCombineNew m_InterfaceGameCombine;

    private List<CSDatabase.CSCombineData> m_AllCSCommandData;
    private bool m_IsSuccess;
    private CSDatabase.CSCombineData m_CurrentData;
    private int m_CurrentIndex;
    private CSDatabase.FISTTYPE m_CurrentInput;
    private bool m_IsInSuccess;

    /// <summary>
    /// Values returned by GetCombineVale for three-step combos and for all others.
    /// </summary>
    public static int s_Success3 = 5;
    public static int s_Success4 = 8;

    /// <summary>
    /// Tutorial errors counted over the component's life; from the third one on, a skip button is
    /// offered.
    /// </summary>
    private int m_ErrorCount;

    private bool m_CanUse;
    public bool CanUse
    {
        get
        {
            return m_CanUse;
        }
        // Turning it on shows the combine UI; turning it off hides the UI only when no combo is
        // under way, so a started combo stays visible and playable to its end.
        set
        {
            m_CanUse = value;
            if (m_CanUse)
            {
                if (CSInterfaceGame.s_Instance != null)
                {
                    CSInterfaceGame.s_Instance.ShowCombineUI(true);
                }
            }
            else
            {
                if (!m_IsUsing)
                {
                    if (CSInterfaceGame.s_Instance != null)
                    {
                        CSInterfaceGame.s_Instance.HideCombineUI();
                    }
                }
            }
        }
    }
    private bool m_IsUsing;
    public bool IsUsing 
    {
        get
        {
            return m_IsUsing;
        }
    }

    public bool IsLast
    {
        get
        {
            // Needs a selected combo; m_CurrentData is null until InitRamdom runs.
            if (m_CurrentIndex + 1 == m_CurrentData.m_Command.Count)
            {
                return true;
            }
            return false;
        }
    }

    void Awake()
    {
        s_instance = this;
    }

    public void InitRamdom()
    {
        // Combos are loaded from the database once per component, on first use.
        if (m_AllCSCommandData == null)
        {
            m_AllCSCommandData = CSDatabase.instance.GetCombineDataByRoleID(CSDataCenter.m_PKRoleInfo.RoleID);
        }

        if(IsInTutorial())
        {
            m_CurrentData = m_AllCSCommandData[0];
        }
        else
        {
            // Random.Range with int bounds excludes the maximum, so any index from 0 to Count-1
            // can be picked; the list must not be empty.
            m_CurrentData = m_AllCSCommandData[Random.Range(0, m_AllCSCommandData.Count)];
        }

        m_InterfaceGameCombine.InitData(m_CurrentData);
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    public void Command(int Type)
    {
        switch (Type)
        {
            case (int)ROLE_STATE.JAB:
                Command(CSDatabase.FISTTYPE.JAB);
                break;
            case (int)ROLE_STATE.HOOK:
                Command(CSDatabase.FISTTYPE.HOOK);
                break;
            case (int)ROLE_STATE.UPPER:
                Command(CSDatabase.FISTTYPE.UPPER);
                break;
            case 0:
            case 1:
                break;
            default:
                ClearCommand();
                break;
        }
    }

    void Command(CSDatabase.FISTTYPE Type)
    {
        // Input before InitRamdom, or while neither usable nor mid-combo, is ignored.
        if(m_CurrentData != null && (m_CanUse || m_IsUsing))
        {
            m_CurrentInput = Type;
            // Only the opening step of the selected combo is checked here; a wrong opening shows
            // an error and clears after 0.8 s.
            if (m_CurrentIndex == 0)
            {
                if (m_CurrentData.m_Command[m_CurrentIndex] == Type)
                {
                    m_InterfaceGameCombine.Begin(m_CurrentIndex);
                    m_InterfaceGameCombine.ShowSuccess(m_CurrentIndex);
                    ShowNext();
                }
                else
                {
                    if (IsInTutorial())
                    {
                        CSTutorialManager.Instance.Click(float.MaxValue);
                        CSTutorialManager.Instance.DoTutorial(ResetTutorial);
                        m_ErrorCount++;
                        if(m_ErrorCount > 2)
                        {
                            CSTutorialManager.Instance.SetButtonEvent(Localization.Get("Battle_Skip"), ()=>
                            {
                                CSTutorialManager.Instance.TutorialEnd(true);
                            });
                        }
                    }

                    m_InterfaceGameCombine.ShowError(m_CurrentIndex);
                    Invoke("ClearCommand", 0.8f);
                }
            }
            else
            {
                DoCommand(Type);
            }
        }
    }

    bool IsInTutorial()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            return true;
        }
        return false;
    }

    void ResetTutorial()
    {
        if(IsInTutorial())
        {
            // Passed as the DoTutorial callback after an error; it does nothing once the current
            // tutorial is no longer BoxingCombo.
            CSTutorialManager.Instance.SubStageIndex(3);
            CSTutorialManager.Instance.ClearCallback();
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial();
        }
    }

    void ShowNext()
    {
        // The interval is indexed by the FISTTYPE value of the punch just made, minus one; if it
        // runs out, ShowError is called.
        float nextTime = CSDataCenter.s_instance.m_CombineIntervalTime[(int)m_CurrentInput - 1];
        m_CurrentInput = CSDatabase.FISTTYPE.NONE;
        m_CurrentIndex++;
        m_InterfaceGameCombine.Begin(m_CurrentIndex);
        // m_IsUsing is set only when the combo started while usable, and it keeps later punches
        // accepted even if CanUse turns off.
        if (m_CanUse)
        {
            m_IsUsing = true;
        }
        Invoke("ShowError", nextTime);
    }

    void DoCommand(CSDatabase.FISTTYPE Type)
    {
        if (m_IsInSuccess)
        {
            return;
        }
        if (m_CurrentData.m_Command[m_CurrentIndex] == Type)
        {
            // Cancels the pending ShowError timer.
            CancelInvoke();
            m_InterfaceGameCombine.ShowSuccess(m_CurrentIndex);
            if (m_CurrentIndex + 1 == m_CurrentData.m_Command.Count)
            {
                if(IsInTutorial())
                {
                    CSTutorialManager.Instance.SubStageIndex(-1);
                    CSTutorialManager.Instance.Click(float.MaxValue);
                    CSTutorialManager.Instance.DoTutorial();
                }

                m_IsSuccess = true;
                m_IsInSuccess = true;
                m_InterfaceGameCombine.CombineSuccess();

                Invoke("ClearCommand", 0.8f);
                // Writes the field rather than CanUse, so the UI is not hidden yet; ClearCommand
                // 0.8 s later sees CanUse off and hides it.
                m_CanUse = false;
            }
            else
            {
                //show next
                ShowNext();
            }
        }
        else
        {
            ShowError();
        }
    }

    void ShowError()
    {
        // Also reached by the ShowNext timer; cancelling first stops any other pending error or
        // clear from firing.
        CancelInvoke();
        if (IsInTutorial())
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(ResetTutorial);
            m_ErrorCount++;
            if (m_ErrorCount > 2)
            {
                CSTutorialManager.Instance.SetButtonEvent(Localization.Get("Battle_Skip"), () =>
                {
                    CSTutorialManager.Instance.TutorialEnd(true);
                });
            }
        }

        m_InterfaceGameCombine.ShowError(m_CurrentIndex);
        // Blocks input until ClearCommand runs 0.5 s later.
        m_IsInSuccess = true;
        Invoke("ClearCommand", 0.5f);
    }

    public void ClearCommand()
    {
        CancelInvoke();
        // m_CurrentData is kept, so the same combo is played again after a clear.
        m_InterfaceGameCombine.Clear();
        m_IsInSuccess = false;
        m_IsSuccess = false;
        m_CurrentIndex = 0;
        m_CurrentInput = CSDatabase.FISTTYPE.NONE;

        // m_IsUsing has just been cleared, so the branch below depends only on m_CanUse: the UI is
        // hidden when not usable, otherwise ShowCombineUI(false) is called.
        m_IsUsing = false;
        if (CSInterfaceGame.s_Instance != null)
        {
            if (!m_CanUse && !m_IsUsing)
            {
                CSInterfaceGame.s_Instance.HideCombineUI();
            }
            else
            {
                CSInterfaceGame.s_Instance.ShowCombineUI(false);
            }
        }
    }

    public void ClearSuccess()
    {
        m_InterfaceGameCombine.PlayEffect();
        m_IsSuccess = false;
    }

    public bool IsSuccess()
    {
        return m_IsSuccess;
    }

    /// <summary>
    /// True while usable or mid-combo, the same gate Command applies to input.
    /// </summary>
    public bool CheckShow()
    {
        if (!m_CanUse && !m_IsUsing)
        {
            return false;
        }

        return true;
    }

    public void Hide()
    {
        m_InterfaceGameCombine.Hide();
    }

    public void Show()
    {
        m_InterfaceGameCombine.Show();
    }

    public bool IsShow()
    {
        return m_InterfaceGameCombine.IsShow();
    }

    public int GetCombineVale()
    {
        // A three-step combo gives s_Success3 (5 unless changed) and any other length gives
        // s_Success4 (8); with no combo selected it returns 1.
        if (m_CurrentData != null)
        {
            if (m_CurrentData.m_Command.Count == 3)
            {
                return s_Success3;
            }
            else
            {
                return s_Success4;
            }
        }
        return 1;
    }
}
