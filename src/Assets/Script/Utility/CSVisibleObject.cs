/*
 * Shows or hides m_GO, starting hidden. CheckVisible shows it when i is at most m_ShowNumber, so
 * with 50, 50 shows it and 51 hides it.
 */
using UnityEngine;

public class CSVisibleObject : MonoBehaviour {


    public GameObject m_GO;

    public int m_ShowNumber = 50;

    private void Awake()
    {
        OnBecameInvisible();
    }

    public void CheckVisible(int i)
    {
        if(i <= m_ShowNumber)
        {
            OnBecameVisible();
        }
        else
        {
            OnBecameInvisible();
        }
    }   

    /// <summary>
    /// Unity also calls these by name when a Renderer on this object becomes visible or invisible
    /// to a camera.
    /// </summary>
    private void OnBecameVisible() 
    {
        if(m_GO != null)
        {
            m_GO.SetActive(true);
        }
    }

    private void OnBecameInvisible() 
    {
        if(m_GO != null)
        {
            m_GO.SetActive(false);
        }
    }
}
