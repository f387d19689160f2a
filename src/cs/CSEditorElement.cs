/*
 * A selectable entry in the editor's item list. It shows its id, model id, icon or translated name
 * on a label, highlights itself when hovered or chosen, and on click tells the character singleton
 * to apply its part. It shares two slots with the container singleton, m_ShowInfoTarget and
 * m_ChooseTarget, and each slot holds one element at a time, so the previous holder is reset
 * before this one takes the slot. After a click it resets the container's model state to 0 and
 * syncs the UI popup list to this element's type and id.
 */
using UnityEngine;

public class CSEditorElement : MonoBehaviour
{
    private CSEditorContainer m_CSEditorContainer;
    private CSEditorCharacter m_CSEditorCharacter;
    private CSEditorData m_CSEditorData;
    private CSEditorUIInfo m_CSEditorUIInfo;

    public EDITOR_PART m_type;
    public string m_id;
    private string name;
    public string m_modelId;
    public string m_icon;
    public string m_animatorParm;

    /// <summary>
    /// Setting stores the key and then replaces it with its translation if m_Language has that key.
    /// For example, if m_Language maps "k" to "v", setting "k" makes the getter return "v"; an
    /// unknown key is kept as it is. The data singleton is also fetched here because the setter can
    /// run before Start has cached it.
    /// </summary>
    public string m_name
    {
        set
        {
            name = value;

            if (m_CSEditorData == null)
            {
                m_CSEditorData = CSEditorData.s_instance;
            }

            if (m_CSEditorData.m_Language.ContainsKey(name))
            {
                name = m_CSEditorData.m_Language[name];
            }

        }

        get
        {
            return name;
        }
    }

    [SerializeField]
    private UILabel m_vale;

    [SerializeField]
    private UISprite m_background;

    private Transform m_CachaTransform;
    private Vector3 m_PositionInit;

    void Start()
    {
        m_CSEditorContainer = CSEditorContainer.s_instance;
        m_CSEditorCharacter = CSEditorCharacter.s_instance;
        m_CSEditorData = CSEditorData.s_instance;
        m_CSEditorUIInfo = CSEditorUIInfo.s_instance;

        m_vale.color = Color.blue;
        m_CachaTransform = transform;
        m_PositionInit = m_CachaTransform.localPosition;
    }

    void Update()
    {

    }

    /// <summary>
    /// Clears the red, enlarged look of the previous info target before claiming the slot, so only
    /// one element is highlighted at a time; ResetInfo undoes the 1.15 scale.
    /// </summary>
    public void ShowInfo()
    {
        if (m_CSEditorContainer.m_ShowInfoTarget != null)
        {
            m_CSEditorContainer.m_ShowInfoTarget.ResetInfo();
        }

        m_CSEditorContainer.m_ShowInfoTarget = this;
        m_CSEditorContainer.ShowInfo();

        m_vale.color = Color.red;
        m_CachaTransform.localScale = new Vector3(1.15f, 1.15f, 1f);
    }

    public void HideInfo()
    {

    }

    public void ResetInfo()
    {
        m_vale.color = Color.blue;
        m_CachaTransform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Deselects the previously chosen element before marking this one, then applies the part.
    /// Types with no case in the switch are still selected and synced to the popup list.
    /// </summary>
    public void Click()
    {
        if (m_CSEditorContainer.m_ChooseTarget != null)
        {
            m_CSEditorContainer.m_ChooseTarget.SetBackgroundSprite(false);
        }

        SetBackgroundSprite(true);

        switch (m_type)
        {
            case EDITOR_PART.HAIR:
            case EDITOR_PART.BIKINI:
            case EDITOR_PART.GLOVE:
            case EDITOR_PART.WAIST:
            case EDITOR_PART.SHOES:
            case EDITOR_PART.DECORATION:
            case EDITOR_PART.HEADGEAR:
                // Equipment parts share one call and always pass state 0 here, matching the
                // SetModelState(0) reset below.
                m_CSEditorCharacter.OnChange_Equip(m_type, m_id, 0);
                break;

            case EDITOR_PART.FACE:
                m_CSEditorCharacter.OnChange_Face(m_id);
                break;

            case EDITOR_PART.SKIN:
                m_CSEditorCharacter.OnChange_Skin(m_id);
                break;

            case EDITOR_PART.BREAST:
                m_CSEditorCharacter.OnChange_Breast(m_id);
                break;

            case EDITOR_PART.ACTION_FACE:
                // The old editor version passes the translated display name. The other version
                // passes m_animatorParm parsed as an int, which throws FormatException if the
                // value is not numeric.
                if (CSEditorManager.s_instance.m_Editor_Version == Editor_Ver.Old)
                {
                    m_CSEditorCharacter.OnChangeAction_Face(m_name);
                }
                else
                {
                    m_CSEditorCharacter.OnChangeAction_Face(int.Parse(m_animatorParm));
                }
                break;

            case EDITOR_PART.EMOTICONS:
                if (CSEditorManager.s_instance.m_Editor_Version == Editor_Ver.Old)
                {
                    m_CSEditorCharacter.OnChangeEmoticons(m_name);
                }
                else
                {
                    m_CSEditorCharacter.OnChangeEmoticons(int.Parse(m_animatorParm));
                }
                break;

            case EDITOR_PART.ACTION_BODY:
                // Unlike the two cases above, this branch follows the character's m_ActionType
                // rather than the manager's editor version, and it passes m_animatorParm as a
                // string.
                if (m_CSEditorCharacter.m_ActionType == Editor_ActionType.Old)
                {
                    m_CSEditorCharacter.OnChangeAction_Body(m_name);
                }
                else
                {
                    m_CSEditorCharacter.OnChangeAction_Body(m_animatorParm);
                }
                break;
        }

        // Recorded after the previous target's background was cleared, so the next click on
        // another element can clear this one.
        m_CSEditorContainer.m_ChooseTarget = this;
        m_CSEditorContainer.SetModelState(0);
        m_CSEditorUIInfo.SetPopupListValue(m_type, m_id);
    }

    public void SetBackgroundSprite(bool choose)
    {
        if (choose)
        {
            m_background.spriteName = "pillbutton_yellow";
        }
        else
        {
            m_background.spriteName = "pillbutton_grey";
        }
    }

    /// <summary>
    /// Only the label text changes; a view type with no case leaves the previous text in place.
    /// </summary>
    public void ChangeShowViewType(Editor_View type)
    {
        switch (type)
        {
            case Editor_View.ID:
                m_vale.text = m_id;
                break;

            case Editor_View.MODEL:
                m_vale.text = m_modelId;
                break;

            case Editor_View.ICON:
                m_vale.text = m_icon;
                break;

            case Editor_View.NAME:
                m_vale.text = m_name;
                break;
        }
    }
}
