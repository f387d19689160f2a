/*
 * Runs the bag interface. Awake registers the singleton and resets the player's rotation. Start
 * hides the battle loading screen, moves the camera, adds a role collider and brings up the item
 * menu. Update rotates the character each frame, and OnDestroy resets the rotation again.
 */
using UnityEngine;

/// <summary>
/// 背包介面入口
/// </summary>
public class CSUIItemPanel : MonoBehaviour
{
    /// <summary>
    /// UI視角座標
    /// </summary>
    public Transform m_CenterAnchor;

    /// <summary>
    /// Gets or sets the singleton instance.
    /// </summary>
    /// <value>The instance.</value>
    public static CSUIItemPanel instance { get; private set; }
    
    // Use this for initialization
    void Awake ()
    {
        instance = this;
        if (CSCharManager.instance != null)
        {
            CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        CSRotateCharacter.instance.RotateCharacter();
	}

    void OnDestroy()
    {
        // The instance is only cleared while it still points at this panel, so a newer panel's
        // registration is not wiped.
        if (instance == this)
        {
            instance = null;
        }

        // The rotation reset is skipped during application quit or when no character manager
        // exists.
        if (!CSGameApplication.isQuitting && CSCharManager.instance != null)
        {
            CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
        }

    }

    void Start()
    {
        CSInterfaceBattleLoading.s_instance.SetVisible(false);
        CSTakeCamera.TakeCameraTo(2);
        CSRotateCharacter.instance.CreateRoleCollider(transform);

        CSUIItemMenu.instance.BringPanel();
    }
    
    public static void OpenPanel()
    {
        // Sets the boxing hall menu to its item state before loading the InterfaceItem UI.
        CSUIBoxingHallMenu.instance.SetOnItem();
        CSUIsManager.s_LoadMainUI("InterfaceItem", "InterfaceBoxingHall", null);
    }

}
