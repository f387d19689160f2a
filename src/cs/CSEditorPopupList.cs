/*
 * A drop-down for one editor part. It holds the sorted item names, opens the shared container with
 * them, and shows a model state that two CSEditorModelState arrows step. Arrow clicks come back
 * through two callbacks, which wrap the value into 0 to 2 and write it back to both arrows so they
 * stay in step. The callbacks then reapply the currently equipped item for this part with the new
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSEditorPopupList : MonoBehaviour
{
    public List<string> m_items = new List<string>();
    /// <summary>
    /// Reads and writes the value label's text directly, so m_Value must be assigned.
    /// </summary>
    public string m_value
    {
        set
        {
            m_Value.text = value;
        }

        get
        {
            return m_Value.text;
        }
    }

    private int state;

    /// <summary>
    /// Every assignment is wrapped through ComputeState, so State stays within 0 to 2; for example,
    /// setting 3 stores 0 and setting -1 stores 2. The state label is optional.
    /// </summary>
    public int State
    {
        set
        {
            state = CSEditorModelState.ComputeState(value);

            if (m_State != null)
            {
                m_State.text = state.ToString();
            }
        }

        get
        {
            return state;
        }
    }

    public EDITOR_PART m_Type;

    [SerializeField]
    private UILabel m_Value;

    [SerializeField]
    private UILabel m_State;

    [SerializeField]
    private CSEditorModelState m_ModelStateFront;

    [SerializeField]
    private CSEditorModelState m_ModelStateNext;

    private CSEditorUIInfo m_CSEditorUIInfo;
    private CSEditorCharacter m_CSEditorCharacter;
    private CSEditorData m_CSEditorData;

    void Start()
    {
        m_CSEditorUIInfo = CSEditorUIInfo.s_instance;
        m_CSEditorCharacter = CSEditorCharacter.s_instance;
        m_CSEditorData = CSEditorData.s_instance;

        // Either arrow may be absent; only the assigned ones get a callback.
        if (m_ModelStateFront != null)
        {
            m_ModelStateFront.SetCallback(CallBack_ModelStateFront);
        }

        if (m_ModelStateNext != null)
        {
            m_ModelStateNext.SetCallback(CallBack_ModelStateNext);
        }
    }

    /// <summary>
    /// Sorts the items, then for waist, decoration and headgear puts "take off" first, ahead of the
    /// sorted names.
    /// </summary>
    public void SortItemList()
    {
        m_items.Sort();

        if (m_Type == EDITOR_PART.WAIST)
        {
            m_items.Insert(0, "take off");
        }

        if (m_Type == EDITOR_PART.DECORATION)
        {
            m_items.Insert(0, "take off");
        }

        if (m_Type == EDITOR_PART.HEADGEAR)
        {
            m_items.Insert(0, "take off");
        }
    }

    /// <summary>
    /// Hands the container this list's current State along with its callbacks, so the container's
    /// arrows start from this list's value.
    /// </summary>
    public void ShowContainer()
    {
        m_CSEditorUIInfo.m_Container.ShowContainer(m_Type, m_items, false);

        if (m_ModelStateFront != null)
        {
            m_CSEditorUIInfo.m_Container.SetModelState_Front(State, CallBack_ModelStateFront);
        }

        if (m_ModelStateNext != null)
        {
            m_CSEditorUIInfo.m_Container.SetModelState_Next(State, CallBack_ModelStateNext);
        }
    }

    /// <summary>
    /// Reapplies the item currently stored in m_NpcInfo for this part with the new state. Parts
    /// with no case here, such as HEADGEAR, are not updated.
    /// </summary>
    public void ChangeModelState()
    {
        switch (m_Type)
        {
            case EDITOR_PART.HAIR:
                m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.HAIR, m_CSEditorData.m_NpcInfo.m_EquipHair, State);
                break;

            case EDITOR_PART.BIKINI:
                m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.BIKINI, m_CSEditorData.m_NpcInfo.m_EquipBikini, State);
                break;

            case EDITOR_PART.GLOVE:
                m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.GLOVE, m_CSEditorData.m_NpcInfo.m_EquipGlove, State);
                break;

            case EDITOR_PART.SHOES:
                m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.SHOES, m_CSEditorData.m_NpcInfo.m_EquipShose, State);
                break;

            case EDITOR_PART.DECORATION:
                m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.DECORATION, m_CSEditorData.m_NpcInfo.m_EquipDecoraction, State);
                break;

            case EDITOR_PART.WAIST:
                m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.WAIST, m_CSEditorData.m_NpcInfo.m_EquipWaist, State);
                break;
        }
    }

    /// <summary>
    /// Writes the wrapped value back to both the clicked arrow and the other one, so the next click
    /// on either arrow continues from the same state.
    /// </summary>
    public void CallBack_ModelStateFront(int result)
    {
        State = result;
        m_ModelStateFront.SetState(State);

        if (m_ModelStateNext != null)
        {
            m_ModelStateNext.SetState(State);
        }

        ChangeModelState();
    }

    public void CallBack_ModelStateNext(int result)
    {
        State = result;
        m_ModelStateNext.SetState(State);

        if (m_ModelStateFront != null)
        {
            m_ModelStateFront.SetState(State);
        }

        ChangeModelState();
    }
}
