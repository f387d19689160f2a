/*
 * Sets up the lobby character screen. Awake creates the boxing hall menu under this panel, and
 * Start moves the camera to view 0 and slides in the menu and character selection panels.
 */
using UnityEngine;

/// <summary>
/// Character panel in the lobby; sets up the boxing hall menu and the camera.
/// </summary>
public class CSUICharacterPanel : MonoBehaviour
{
    public static CSUICharacterPanel instance { get; private set; }

    [SerializeField]
    private GameObject m_boxingHallMenu;

    void Awake()
    {
        instance = this;

        GameObject go = Instantiate(m_boxingHallMenu) as GameObject;
        // Keeps the prefab's name instead of the clone name Unity gives, and resets the scale
        // after reparenting.
        go.name = m_boxingHallMenu.name;
        go.transform.parent = transform;

        go.transform.localScale = Vector3.one;
        go.GetComponent<CSUIBoxingHallMenu>().Show(false);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Start()
    {
        CSTakeCamera.TakeCameraTo(0, Holoville.HOTween.EaseType.Linear, 0.2f);

        CSUIBoxingHallMenu.instance.SetOnCharacter();
        CSUIBoxingHallMenu.instance.BringPanel();
        CSUISelectCharacter.instance.BringPanel();

        //没有加载完就回主界面，有可能loadingWindow依然显示
        CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
    }

    public static void OpenPanel()
    {
        // Loads the character interface together with the boxing hall interface as the main UI.
        CSUIsManager.s_LoadMainUI("InterfaceCharacter", "InterfaceBoxingHall");
    }
}
