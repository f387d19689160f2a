/*
 * Hosts the boxing hall screen. Awake instantiates the menu prefab as a child and shows it with
 * the tutorial check. Start then sets the camera, character collider and lighting, and slides in
 * the info, nameplate and menu panels. Update rotates the character each frame, and OpenPanel
 * reaches this screen through the UI manager's scene load.
 */
using UnityEngine;

public class CSUIBoxingHallPanel : MonoBehaviour
{
    public static CSUIBoxingHallPanel instance
    {
        get;
        private set;
    }

    [SerializeField]
    private GameObject m_boxingHallMenu;
    private GameObject m_background;

    void Awake()
    {
        instance = this;

        // Instantiate runs the menu's Awake immediately, so CSUIBoxingHallMenu.instance is set
        // before Start calls its BringPanel.
        var work = Instantiate<GameObject>(m_boxingHallMenu);
        // Copies the prefab name so the child does not carry Unity's "(Clone)" suffix.
        work.name = m_boxingHallMenu.name;
        work.transform.parent = transform;
        // Reset after reparenting, because assigning parent keeps the world scale and can change
        // the local one.
        work.transform.localScale = Vector3.one;

        var menu = work.GetComponent<CSUIBoxingHallMenu>();
        menu.Show(true);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }

        // Skipped while the application quits; otherwise it undoes the rotation that Update
        // applied to the player.
        if(!CSGameApplication.isQuitting && CSCharManager.instance != null)
        {
            CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
        }


    }

    void Start()
    {

		CSRotateCharacter.instance.CreateRoleCollider (this.transform);
        CSTakeCamera.TakeCameraTo(2, Holoville.HOTween.EaseType.Linear, 0.2f);
        CSUIRoleInfo.instance.BringPanel();
        CSUIRoleNameplate.instance.BringPanel();
        CSUIBoxingHallMenu.instance.BringPanel();
        CSInterfaceBattleLoading.s_instance.SetVisible(false);
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
		CSUITrainingMenu.m_DefaultOpenType = CSUITrainingMenu.TrainingType.Ability;
    }

    void Update()
    {
        CSRotateCharacter.instance.RotateCharacter();
    }

    public static void OpenPanel(string NowInferfaceName)
    {
        CSUIsManager.s_LoadScene_NextUI(
            "Hallroad",                                             //场景名
            "InterfaceBoxingHall",                                  //UI机能画面名
            NowInferfaceName,
            ()=>{
                    CSCharManager.instance.ChangePlayerAnimatorController(0, ROLE_TYPE.PLAYER);
                    CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
                }
            );


    }

}
