/*
 * Keeps one globally reachable instance that shows, hides and reports the visibility of a single
 * mask panel.
 */
using UnityEngine;

public class CSInterfaceMask : MonoBehaviour
{
    public static CSInterfaceMask s_instance;
    public GameObject m_Panel;

    void Awake()
    {
        s_instance = this;
    }

    public bool GetVisible()
    {
        return m_Panel.activeSelf;
    }

    public void SetVisible( bool visible )
    {
        m_Panel.SetActive( visible );
    }
}
