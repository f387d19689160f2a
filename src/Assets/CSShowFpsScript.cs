/*
 * Holds a label reference in m_Label and defines no behaviour of its own.
 */
using UnityEngine;

public class CSShowFpsScript : MonoBehaviour
{
    public UILabel m_Label;
}
