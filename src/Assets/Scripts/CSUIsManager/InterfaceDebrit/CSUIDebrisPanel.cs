/*
 * Drives the debris screen as a whole. Awake and OnDestroy reset the player's rotation. Start sets
 * up the camera, the character collider and the hall menu, then opens the category menu. Update
 * lets the player rotate the character every frame.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIDebrisPanel : MonoBehaviour
{
    public static CSUIDebrisPanel instance
    {
        get;
        private set;
    }

    void Awake()
    {
        instance = this;

        if (CSCharManager.instance != null)
        {
            CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }

        // Skips the reset while the application is quitting.
        if (!CSGameApplication.isQuitting && CSCharManager.instance != null)
        {
            CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
        }
    }

    void Start()
    {
        CSTakeCamera.TakeCameraTo(CSCoreDefine.TakeCameraScenario.FromOtherToCharacterMiddle,ease:EaseType.Linear,duration:0.2F);

        CSRotateCharacter.instance.CreateRoleCollider(transform);

        CSUIBoxingHallMenu.instance.SetOnDebris();

        CSUIDebrisMenu.instance.BringPanel();
    }

    void Update()
    {
        CSRotateCharacter.instance.RotateCharacter();
    }

    /// <summary>
    /// Loads this screen by name through the UI manager.
    /// </summary>
    public static void OpenPanel()
    {
        CSUIsManager.s_LoadMainUI("InterfaceDebrit", "InterfaceBoxingHall", null);
    }
}
