/*
 * Boots and reloads the editor. It clears the shared data dictionaries, has the parser refill them
 * from files, and picks defaults for the NPC being edited. Only when both completion flags are set
 * does it start the UI and build the avatar. init runs 0.1 seconds after Start, and again on F5 or
 * when the editor version is toggled. Status messages appear on a panel that hides itself three
 * seconds after the latest one.
 */
using System;
using UnityEngine;

public class CSEditorManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can reach it from their Start.
    /// </summary>
    public static CSEditorManager s_instance;

    private CSEditorParseInfo m_CSEditorParseInfo;
    private CSEditorCharacter m_CSEditorCharacter;
    private CSEditorUIInfo m_CSEditorUIInfo;
    private CSEditorData m_CSEditorData;

    public string m_SaveFilePath;

    public Editor_Mode m_Editor_Mode;
    public Editor_Ver m_Editor_Version;

    [SerializeField]
    private UILabel m_VersionType;

    [SerializeField]
    private GameObject m_MessageController;
    [SerializeField]
    private UILabel m_MessageContent;

    private System.Action<bool, string> m_InitCallback;
    public Complete m_Complete = new Complete();

    void Awake()
    {
        s_instance = this;
        m_SaveFilePath = Application.dataPath + "/BoxingAngel/Resources/Data";
        OnShowMessage("編輯器開啟");
    }

    void Start()
    {
        m_CSEditorCharacter = CSEditorCharacter.s_instance;
        m_CSEditorParseInfo = CSEditorParseInfo.s_instance;
        m_CSEditorUIInfo = CSEditorUIInfo.s_instance;
        m_CSEditorData = CSEditorData.s_instance;

        // Invoke runs init by name after 0.1 seconds instead of from this Start. Any OnShowMessage
        // call before then would cancel it, because CancelInvoke clears every pending Invoke on
        // this component.
        Invoke("init", 0.1f);
    }

    public void init()
    {
        OnChangeAction_Type();

        m_Complete.init();

        #region 宣告
        // Every dictionary is emptied first, so a reload through F5 or a version switch keeps no
        // entries from the previous read.
        m_CSEditorData.m_NpcData.Clear();
        m_CSEditorData.m_bodyColor.Clear();
        m_CSEditorData.m_bodyFace.Clear();
        m_CSEditorData.m_bodySize.Clear();
        m_CSEditorData.m_equipBiki.Clear();
        m_CSEditorData.m_equipDeco.Clear();
        m_CSEditorData.m_equipGlov.Clear();
        m_CSEditorData.m_equipHair.Clear();
        m_CSEditorData.m_equipShoe.Clear();
        m_CSEditorData.m_equipWais.Clear();
        m_CSEditorData.m_equipHead.Clear();
        m_CSEditorData.m_Language.Clear();
        #endregion

        m_CSEditorParseInfo.OnReadFileEquip();
        m_CSEditorParseInfo.OnReadFileBody();
        m_CSEditorParseInfo.OnReadFileLanguage();
        m_CSEditorCharacter.OnChangeAction_Type(0);

        m_CSEditorData.m_NpcInfo.m_ActionFaceParm = "0";
        m_CSEditorData.m_NpcInfo.m_EmoticonsParm = "0";

        // Each loop takes only the first key in the dictionary's enumeration order as the default,
        // then breaks. An empty dictionary leaves the previous value, and waist, decoration and
        // headgear get no default here.
        foreach (var key in m_CSEditorData.m_bodyFace.Keys)
        {
            m_CSEditorData.m_NpcInfo.m_BodyFace = key;
            break;
        }

        foreach (var key in m_CSEditorData.m_bodyColor.Keys)
        {
            m_CSEditorData.m_NpcInfo.m_BodySkin = key;
            break;
        }

        foreach (var key in m_CSEditorData.m_bodySize.Keys)
        {
            m_CSEditorData.m_NpcInfo.m_BodyBreast = key;
            break;
        }

        foreach (var key in m_CSEditorData.m_equipHair.Keys)
        {
            m_CSEditorData.m_NpcInfo.m_EquipHair = key;
            break;
        }

        foreach (var key in m_CSEditorData.m_equipBiki.Keys)
        {
            m_CSEditorData.m_NpcInfo.m_EquipBikini = key;
            break;
        }

        foreach (var key in m_CSEditorData.m_equipGlov.Keys)
        {
            m_CSEditorData.m_NpcInfo.m_EquipGlove = key;
            break;
        }

        foreach (var key in m_CSEditorData.m_equipShoe.Keys)
        {
            m_CSEditorData.m_NpcInfo.m_EquipShose = key;
            break;
        }

        // Without both completion flags, the UI, mode and avatar are not rebuilt, even though the
        // dictionaries were already cleared and reread.
        if (CheckDownloadAndParseComplete())
        {
            m_CSEditorUIInfo.init();
            StartChagneMode();
            m_CSEditorCharacter.init();

            m_CSEditorCharacter.OnChange_Avatar();
        }
    }

    /// <summary>
    /// True only when both equip_info and AvatarModule are set.
    /// </summary>
    private bool CheckDownloadAndParseComplete()
    {
        if (!m_Complete.equip_info)
            return false;

        if (!m_Complete.AvatarModule)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds a red BBCode header line followed by one line per missing flag; when both are
    /// missing, it lists AvatarModule and then equip_info.
    /// </summary>
    private string UnCompleteName()
    {
        string reason = CSColor.GetBBCode(255, 0, 0) + "下列檔案不存在...";
        if (!m_Complete.AvatarModule)
        {
            reason += "\n AvatarModule";
        }
        if (!m_Complete.equip_info)
        {
            reason += "\n equip_info";
        }
        return reason;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F5))
        {
            init();
        }
    }

    public void OnShowMessage(string message)
    {
        // Cancelling first restarts the three-second hide timer, so the panel hides three seconds
        // after the latest message. It also cancels a pending init.
        CancelInvoke();
        m_MessageController.gameObject.SetActive(true);
        m_MessageContent.text = message;
        Debug.Log(message);
        Invoke("OnHideMessage", 3f);
    }

    public void OnHideMessage()
    {
        m_MessageController.gameObject.SetActive(false);
    }

    public void StartChagneMode()
    {
        m_CSEditorUIInfo.OnChangeMode(0);
    }

    public void ClickChangeActionType()
    {
        // Steps to the next of two version values and wraps around: 0 goes to 1, and 1 goes to 2,
        // which becomes 0. init then reloads everything for the new version and updates the label.
        int index = (int)m_Editor_Version + 1;
        if (index >= 2)
        {
            index = 0;
        }
        m_Editor_Version = (Editor_Ver)index;
        init();
    }

    private void OnChangeAction_Type()
    {
        m_VersionType.text = m_Editor_Version.ToString();
    }
}
