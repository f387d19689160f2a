/*
 * Screen-level controller for the logistics interface, loaded through CSUIsManager by OpenPanel.
 * While the panel is enabled the CSCharManager object is hidden, and it is shown again on disable.
 * On start it hides the battle loading overlay, moves the camera, and slides in the menu and
 * equipped panels.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUILogisticsPanel : MonoBehaviour
{
    public static   CSUILogisticsPanel  instance                                            { get; private set; }

    void Awake()
    {
        instance    = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance    = null;
        }

        // Resets the player's local rotation when the panel is destroyed; this is skipped while
        // the application is quitting.
        if (!CSGameApplication.isQuitting && CSCharManager.instance != null)
        {
            CSCharManager.instance.m_Player.transform.localRotation             = Quaternion.identity;
        }
    }

    void OnEnable()
    {
        if (CSCharManager.instance != null)
        {
            CSCharManager.instance.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (CSCharManager.instance != null)
        {
            CSCharManager.instance.gameObject.SetActive(true);
        }
    }

    void Start()
    {
        // Relies on CSUILogisticsMenu.instance and CSUILogisticsEquiped.instance having been set
        // in their own Awake calls.
        CSInterfaceBattleLoading.s_instance.SetVisible(false);

        CSTakeCamera.TakeCameraTo(0, EaseType.Linear, 0.2f);

        CSUILogisticsMenu.instance.BringPanel();

        CSUILogisticsEquiped.instance.BringPanel();
    }

    public static void OpenPanel()
    {
        CSUIsManager.s_LoadMainUI("InterfaceLogistics", "InterfaceBoxingHall");
    }

}
