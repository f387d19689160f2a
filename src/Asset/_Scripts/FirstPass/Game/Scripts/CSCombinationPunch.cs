/*
 * Follows a punch combo as inputs arrive and drives CSInterfaceGameCombine to show its progress.
 * The first punch selects the first loaded combo whose opening step matches it. Each later punch
 * must match the next step before a timer runs out; the timer length comes from CSDataCenter's
 * interval for the previous punch. A wrong punch or a timeout clears the combo, and finishing it
 * sets a flag that IsSuccess reports until ClearSuccess or the delayed ClearCommand resets it.
 * Delayed steps use Invoke with method names as strings, so renaming those methods breaks them
 * without a compile error.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSCombinationCommand 
{
	public int m_Probability;
	public int[] m_Boxing = new int[3];
}

public class CSCombinationPunch : MonoBehaviour 
{
	public static CSCombinationPunch s_instance;
	public CSInterfaceGameCombine m_InterfaceGameCombine;

    /// <summary>
    /// Combos for the current PK role, loaded in Start; InitTest appends hard-coded ones.
    /// </summary>
    private List<CSDatabase.CSCombineData> m_AllCSCommandData = new List<CSDatabase.CSCombineData>();
    private bool m_IsSuccess;
    private CSDatabase.CSCombineData m_CurrentData;
    private int m_CurrentIndex;
    private CSDatabase.FISTTYPE m_CurrentInput;
    /// <summary>
    /// Set while a success or error is on screen; DoCommand ignores input until ClearCommand resets
    /// it.
    /// </summary>
    private bool m_IsInSuccess;
    
    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        // Combos are searched in list order, so an earlier entry wins when several share an
        // opening punch.
        m_AllCSCommandData = CSDatabase.instance.GetCombineDataByRoleID(CSDataCenter.m_PKRoleInfo.RoleID);
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    void InitTest()
    {
        // Adds three fixed combos to the list: three jabs, three hooks and four uppercuts.
        CSDatabase.CSCombineData CSCombineData = new CSDatabase.CSCombineData();
        
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.JAB);
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.JAB);
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.JAB);
        m_AllCSCommandData.Add(CSCombineData);

        CSCombineData = new CSDatabase.CSCombineData();
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.HOOK);
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.HOOK);
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.HOOK);
        m_AllCSCommandData.Add(CSCombineData);
        
        CSCombineData = new CSDatabase.CSCombineData();
        
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.UPPER);
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.UPPER);
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.UPPER);
        CSCombineData.m_Command.Add(CSDatabase.FISTTYPE.UPPER);
        m_AllCSCommandData.Add(CSCombineData);
    }

    public void Command(int Type)
    {
        // ROLE_STATE values for the three punches map to FISTTYPE; 0 and 1 are ignored, and any
        // other state cancels the combo in progress.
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
        m_CurrentInput = Type;
        // With no combo active m_CurrentIndex is 0, so only opening punches are compared; if none
        // match, the input is dropped.
        if (m_CurrentData == null)
        {
            foreach (CSDatabase.CSCombineData csData in m_AllCSCommandData)
            {
                if (csData.m_Command[m_CurrentIndex] == Type)
                {
                    m_CurrentData = csData;
                    m_InterfaceGameCombine.Show(m_CurrentIndex, m_CurrentData.m_Command[m_CurrentIndex], 0.0f, false);
                    m_InterfaceGameCombine.ShowSuccess(m_CurrentIndex);
                    ShowNext();
                    break;
                }
            }
        }
        else
        {
            DoCommand(Type);
        }
    }

    void ShowNext()
    {
        // The wait for the next punch depends on the punch just made: m_CombineIntervalTime is
        // indexed by that FISTTYPE value minus one. Each combo needs at least two steps, since
        // step m_CurrentIndex is read right after advancing.
        float nextTime = CSDataCenter.s_instance.m_CombineIntervalTime[(int)m_CurrentInput - 1];
        m_CurrentInput = CSDatabase.FISTTYPE.NONE;
        m_CurrentIndex++;
        bool last = false;
        // last tells the interface that the step now shown is the final one.
        if (m_CurrentIndex + 1 == m_CurrentData.m_Command.Count)
        {
            last = true;
        }
        m_InterfaceGameCombine.Show(m_CurrentIndex, m_CurrentData.m_Command[m_CurrentIndex], nextTime, last);
        // Unless a correct punch cancels it first, TimeOutCommand clears the whole combo.
        Invoke("TimeOutCommand", nextTime);
    }

    void DoCommand(CSDatabase.FISTTYPE Type)
    {
        if (m_IsInSuccess)
        {
            return;
        }
        if (m_CurrentData.m_Command[m_CurrentIndex] == Type)
        {
            // Stops the pending timeout before the next step schedules its own.
            CancelInvoke();
            m_InterfaceGameCombine.ShowSuccess(m_CurrentIndex);
            if (m_CurrentIndex + 1 == m_CurrentData.m_Command.Count)
            {
                // m_IsSuccess stays true until ClearSuccess is called or ClearCommand runs 0.8 s
                // later.
                m_IsSuccess = true;
                m_IsInSuccess = true;
                m_InterfaceGameCombine.CombineSuccess();
                Invoke("ClearCommand", 0.8f);
            }
            else
            {
                //show next
                ShowNext();
            }
        }
        else
        {
            // Blocks further input during the 0.5 s error display.
            m_IsInSuccess = true;
            m_InterfaceGameCombine.ShowError(m_CurrentIndex);
            Invoke("ClearCommand", 0.5f);
        }
    }

    void TimeOut()
    {
        DoCommand(m_CurrentInput);
    }

    void TimeOutCommand()
    {
        ClearCommand();
    }

    public void ClearCommand()
    {
        // Cancels every pending Invoke on this component, timeouts and delayed clears alike, so
        // the next punch starts a fresh search.
        CancelInvoke();
        m_InterfaceGameCombine.Clear();
        m_IsInSuccess = false;
        m_CurrentData = null;
        m_IsSuccess = false;
        m_CurrentIndex = 0;
        m_CurrentInput = CSDatabase.FISTTYPE.NONE;
    }

    public void ClearSuccess()
    {
        // Plays the interface effect and drops only the success flag, leaving the combo state as
        // it is.
        m_InterfaceGameCombine.PlayEffect();
        m_IsSuccess = false;
    }

    public bool IsSuccess()
    {
        return m_IsSuccess;
    }
}
