/*
 * Arrow buttons that step a model state counter up or down and report it to a registered callback.
 * Static helpers wrap any integer state into the range 0 to 2 and map it to a model suffix.
 */
using UnityEngine;
using System;

public class CSEditorModelState : MonoBehaviour
{
    [SerializeField]
    private bool m_Next;

    [SerializeField]
    private int m_State;

    private System.Action<int> m_ClickCallback;

    /// <summary>
    /// Wraps negative states into 0..2 as well: -4 % 3 is -1, its absolute value is 1, and (3 - 1)
    /// % 3 gives 2. An input of -3 gives 0.
    /// </summary>
    static public int ComputeState(int state)
    {
        int result = Mathf.Abs(state % 3);

        if (state < 0)
        {
            result = (3 - result) % 3;
        }

        return result;
    }

    /// <summary>
    /// Uses the same wrapping as ComputeState; 1 maps to "_B1", 2 maps to "_B2" and 0 maps to an
    /// empty string.
    /// </summary>
    static public string ComputeStateModel(int state)
    {
        int index = Mathf.Abs(state % 3);

        if (state < 0)
        {
            index = (3 - index) % 3;
        }

        switch (index)
        {
            case 1:
                return "_B1";

            case 2:
                return "_B2";

            default:
                return string.Empty;
        }
    }

    public void SetState(int state)
    {
        m_State = state;
    }

    public void SetCallback(System.Action<int> clickCallback)
    {
        m_ClickCallback = clickCallback;
    }

    /// <summary>
    /// The raw, unwrapped count is passed on. CSEditorPopupList's callbacks wrap it and write it
    /// back through SetState.
    /// </summary>
    public void Click()
    {
        if (m_Next)
        {
            m_State++;
        }
        else
        {
            m_State--;
        }

        if (m_ClickCallback != null)
        {
            m_ClickCallback(m_State);
        }
    }
}
