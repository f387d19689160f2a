/*
 * Routes player commands to CSPlayerStateManager and stores two control settings in PlayerPrefs.
 * The static properties and static methods go through s_instance, so they need Awake to have run
 * on the component. Update maps keyboard keys to command IDs and runs gesture input when gesture
 * mode is active. Every command passes through OnSendChangeState, which forwards it to BALive and
 * then changes the player state, except in auto-fight and some tutorial steps.
 */
using UnityEngine;
using System.Collections;

public class CSCommandManager : MonoBehaviour 
{
    private static CSCommandManager s_instance;
    /// <summary>
    /// Only the s_CommandState accessors write this field; Update reads it directly, so gesture
    /// input runs only after the property has been read or set.
    /// </summary>
    private COMMAND_STATE m_CommandState;
    [SerializeField]
    private CSRockerCommand m_RockerL;
    [SerializeField]
    private CSRockerCommand m_RockerR;
    [SerializeField]
    private CSButtonCommand m_ButtonL;
    [SerializeField]
    private CSButtonCommand m_ButtonR;
    [SerializeField]
    private CSGestureCommand m_Gesture;

    private bool m_Prompt;

    public static COMMAND_STATE s_CommandState
    {
        get
        {
            // On first read the mode defaults to Gesture and is saved; afterwards the saved int is
            // cast back to COMMAND_STATE, and the fallback of 1 is not reached because the key
            // exists.
            if(!PlayerPrefs.HasKey("CommandMode"))
            {
                s_instance.m_CommandState = COMMAND_STATE.Gesture;
                PlayerPrefs.SetInt("CommandMode", (int)s_instance.m_CommandState);
            }
            else
            {
                s_instance.m_CommandState = (COMMAND_STATE)PlayerPrefs.GetInt("CommandMode", 1);
            }
            return s_instance.m_CommandState;
        }
        set
        {
            s_instance.m_CommandState = value;
            PlayerPrefs.SetInt("CommandMode", (int)s_instance.m_CommandState);
        }
    }

    public static bool s_Prompt
    {
        get
        {
            // A missing key counts as on and is saved as 1, and any stored nonzero value reads as
            // true; m_Prompt is written, but the getter always answers from PlayerPrefs.
            int Result = 1;
            if (!PlayerPrefs.HasKey("Prompt"))
            {
                s_instance.m_Prompt = true;
                PlayerPrefs.SetInt("Prompt", Result);
            }
            else
            {
                Result = PlayerPrefs.GetInt("Prompt");
            }
            if (Result == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            s_instance.m_Prompt = value;
            if (!s_instance.m_Prompt)
            {
                PlayerPrefs.SetInt("Prompt", 0);
            }
            else
            {
                PlayerPrefs.SetInt("Prompt", 1);
            }
        }
    }
	
    void Awake()
    {
        s_instance = this;
    }

	void Update () 
    {
        // Q/A, W/S and E/D send IDs 2, 3 and 4 with the left or right default parameter, and R and
        // F send 6 with the right and left one; only the first key pressed in this order is
        // handled per frame.
        if(Input.GetKeyDown(KeyCode.Q))
        {
            CSCommandManager.OnSendChangeState(2, CSGlobalScript.s_LeftDefaultParameter);
        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
            CSCommandManager.OnSendChangeState(2, CSGlobalScript.s_RightDefaultParameter);
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            CSCommandManager.OnSendChangeState(3, CSGlobalScript.s_LeftDefaultParameter);
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            CSCommandManager.OnSendChangeState(3, CSGlobalScript.s_RightDefaultParameter);
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            CSCommandManager.OnSendChangeState(4, CSGlobalScript.s_LeftDefaultParameter);
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            CSCommandManager.OnSendChangeState(4, CSGlobalScript.s_RightDefaultParameter);
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            CSCommandManager.OnSendChangeState(6, CSGlobalScript.s_RightDefaultParameter);
        }
        else if (Input.GetKeyDown(KeyCode.F))
        {
            CSCommandManager.OnSendChangeState(6, CSGlobalScript.s_LeftDefaultParameter);
        }
        else if (Input.GetKey(KeyCode.X))
        {
            // Holding X resends ID 5 every frame until the player state reports blocking;
            // releasing all keys clears the block flag.
            if (!CSPlayerStateManager.s_instance.m_IsInBlock)
            {
                CSCommandManager.OnSendChangeState(5, null);
            }
        }
        else if (!Input.anyKey)
        {
            if (CSPlayerStateManager.s_instance.m_IsInBlock)
            {
                CSPlayerStateManager.s_instance.m_IsInBlock = false;
            }
        }
        if (m_CommandState == COMMAND_STATE.Gesture)
        {
            m_Gesture.Run();
        }
    }

    public static void RemoveRockerPress()
    {
        // Clears the pressed state of both rockers.
        s_instance.m_RockerL.RemovePress();
        s_instance.m_RockerR.RemovePress();
    }

    public static void OnSendChangeState(int ID, Hashtable Parameter = null)
    {
        // Every command reaches BALive, even when the local state change below is skipped.
        BALive.OnLocalCommand(ID, Parameter);
        // In auto-fight the player state is not changed from here.
        if (!CSGameManager.s_InAutoFight)
        {
            if (CSTutorialManager.Instance.IsInTutorial())
            {
                if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
                {
                    // During the BoxingCombo tutorial only a step whose m_Action is 1 lets the
                    // command through; with no current tutorial step the command is applied.
                    if (CSTutorialManager.Instance.GetNowTutorial() != null && CSTutorialManager.Instance.GetNowTutorial().m_Action != 1)
                    {
                        return;
                    }
                }
            }
            CSPlayerStateManager.s_instance.ChangeState(ID, Parameter);
        }
    }
}
