using UnityEngine;

// The GM (favorite) tools manager, prefab FavoriteManager: opens the tools window from the settings screen and covers it
// while a tool's command waits for the server.
public class CSFavoriteManager : MonoBehaviour
{
    public static CSFavoriteManager s_instance;

    // Whether the settings screen offers the tools (off unless a build turns it on).
    public static bool s_CheckShow;

    [SerializeField]
    GameObject m_Panel;

    [SerializeField]
    GameObject m_WaitServer;

    void Awake()
    {
        s_instance = this;
    }

    public void Show()
    {
        m_Panel.SetActive(true);
    }

    public void WaitServer(bool wait)
    {
        m_WaitServer.SetActive(wait);
    }
}
