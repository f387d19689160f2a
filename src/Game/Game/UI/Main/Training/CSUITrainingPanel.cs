/*
 * Sets up the training screen. On Awake it creates a hidden copy of the boxing-hall menu prefab
 * under itself. On Start it hides the loading screen, moves the camera, and opens the nameplate,
 * the ability training contents and the hall menu in training mode. Each frame it lets the
 * character be rotated, and on teardown it turns the player back to its default rotation unless
 * the application is quitting.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUITrainingPanel : MonoBehaviour
{
    [SerializeField] GameObject m_boxingHallMenu;

    // ==================== public property ====================
    public static CSUITrainingPanel instance { get; private set; }
    // ==================== private property ====================
    // ==================== private method ====================
    //---------------------------------------------------------------------
    void Awake()
    {
        instance = this;
        var obj = (GameObject.Instantiate(m_boxingHallMenu) as GameObject);
        // Unity appends "(Clone)" to instantiated objects, so the prefab's name is copied back
        // onto the instance.
        obj.name = m_boxingHallMenu.name;
        obj.transform.parent = this.transform;
        obj.transform.localScale = Vector3.one;
        // The menu starts hidden. Start brings it in later and switches it to training mode.
        obj.GetComponent<CSUIBoxingHallMenu>().Show(false);
    }
    //---------------------------------------------------------------------
    void OnDestroy()
    {
        if (instance == this)
            instance = null;

        // Skipped while quitting, or when the character manager is already gone, because the
        // player object may have been destroyed by then.
        if (!CSGameApplication.isQuitting && CSCharManager.instance != null)
        {
            CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
        }
    }
    //---------------------------------------------------------------------
    void Start()
    {
        CSInterfaceBattleLoading.s_instance.SetVisible(false);

        CSTakeCamera.TakeCameraTo(5,
                                      EaseType.Linear, 0.2f);

        CSRotateCharacter.instance.CreateRoleCollider(transform);
        CSUIRoleNameplate.instance.BringPanel();

        //訓練時，會出現指定要顯示能力強化
        CSUITrainingContents.instance.BringPanel(CSUITrainingMenu.TrainingType.Ability);
        CSUIBoxingHallMenu.instance.BringPanel();
        CSUIBoxingHallMenu.instance.SetOnTraining();
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
    }
    //---------------------------------------------------------------------
    void Update()
    {
        // Rotation input is handled every frame for as long as the panel exists.
        CSRotateCharacter.instance.RotateCharacter();
    }
    // ==================== public method ====================
    //---------------------------------------------------------------------
    public static void OpenPanel()
    {
        // Loads the training interface together with the boxing hall interface through the UI
        // manager.
        CSUIsManager.s_LoadMainUI("InterfaceTraining", "InterfaceBoxingHall");
    }
}
