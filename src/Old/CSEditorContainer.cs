/*
 * Shows a pooled, scrollable list of editor entries for one part type, fills each row from the
 * lookups on the CSEditorData singleton, and highlights the row that matches the current NPC
 * selection. ShowContainer is the main path: it records the part type, resets the info and
 * model-state panels, fills or creates rows for the given ids, hides unused rows and then applies
 * the current view type. SearchOnChange runs ShowContainer on the remembered full list, then again
 * on the ids that match. The model-state methods wrap callbacks so the label updates before the
 * caller's handler runs. A right click hides the whole panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSEditorContainer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can reach the live container; a second instance would
    /// overwrite it.
    /// </summary>
    public static CSEditorContainer s_instance;

    /// <summary>
    /// Cached in Start from the CSEditorData singleton; every lookup in ShowContainer and ShowInfo
    /// goes through it, so those calls need Start to have run first.
    /// </summary>
    CSEditorData m_CSEditorData;

    /// <summary>
    /// Template row that is cloned when more rows are needed; clones share its parent and are
    /// placed below it.
    /// </summary>
    public GameObject m_ExampleElement;

    public UISprite m_background;
    public UILabel m_info;
    public UISprite m_icon;

    public UIScrollView m_ScrollView;
    /// <summary>
    /// Pool of row components. It only grows: ShowContainer reuses existing rows, adds clones when
    /// the list is longer, and deactivates the surplus rather than destroying it.
    /// </summary>
    public List<CSEditorElement> m_Element = new List<CSEditorElement>();
    
    public Editor_View     m_EditorViewType;
    public UILabel m_ShowViewType;
    /// <summary>
    /// Row whose details ShowInfo prints; it must be set before ShowInfo is called, and
    /// ShowContainer resets its info on each refill.
    /// </summary>
    public CSEditorElement m_ShowInfoTarget = null;

    /// <summary>
    /// Row highlighted as the current choice. ShowContainer clears the old highlight and reassigns
    /// this when a row matches the NPC selection; SetModelState reads its model id.
    /// </summary>
    public CSEditorElement m_ChooseTarget = null;

    /// <summary>
    /// Full id list from the last non-search ShowContainer call, kept so each search filters from
    /// the complete set rather than from the previous results.
    /// </summary>
    List<string> m_BaseElementList = new List<string>();

    [SerializeField]
    GameObject m_ModelState;
    [SerializeField]
    UILabel m_ModelStateIndex;
    [SerializeField]
    CSEditorModelState m_ModelStateFront;
    [SerializeField]
    CSEditorModelState m_ModelStateNext;
    [SerializeField]
    UILabel m_SearchText;

    /// <summary>
    /// Part type of the rows currently shown; ShowInfo picks its text layout from it and
    /// SearchOnChange reuses it.
    /// </summary>
    public EDITOR_PART m_Type;

    /// <summary>
    /// Set to true by ShowInfo and back to false by HideInfo.
    /// </summary>
    public bool IsSwitch = false;

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        m_CSEditorData = CSEditorData.s_instance;

        // Hides the panel at start so it appears only when ShowContainer activates it.
        gameObject.SetActive(false);

        m_icon.spriteName = string.Empty;
    }

    void Update()
    {
        // Right mouse button closes the panel from anywhere while it is active.
        if (Input.GetMouseButtonDown(1))
            HideContainer();
    }

    /// <summary>
    /// Refills the rows for a part type. Each row is first reset to the raw id with empty name,
    /// model and icon and parameter "0", then overwritten from the matching lookup; an id the
    /// lookup doesn't know keeps those defaults. With search true the stored full list is left
    /// untouched.
    /// </summary>
    public void ShowContainer(EDITOR_PART type, List<string> list, bool search = false)
    {
        gameObject.SetActive(true);

        // Scroll back to the top so a new list doesn't open at the old offset.
        m_ScrollView.ResetPosition();
        
        // Drop the previous highlight; a matching row below sets it again.
        if (m_ChooseTarget != null)
            m_ChooseTarget.SetBackgroundSprite(false);

        if (m_ShowInfoTarget != null)
            m_ShowInfoTarget.ResetInfo();

        if (search == false)
            m_BaseElementList = list;

        m_Type = type;

        HideInfo();
        HideModelState();

        int index = 0;
        while (index < list.Count)
        {
            // Pool is short, so clone the template. Rows step 60 units down per index, so index 3
            // sits 180 units below the template.
            if (index >= m_Element.Count)
            {
                var go = GameObject.Instantiate(m_ExampleElement);
                go.transform.parent = m_ExampleElement.transform.parent;
                go.transform.localPosition = m_ExampleElement.transform.localPosition + new Vector3(0f, -60f * index, 0f);
                go.transform.localScale = Vector3.one;
                var element = go.GetComponent<CSEditorElement>();
                m_Element.Add(element);
            }

            // Reactivate, since a previous shorter list may have hidden this row.
            m_Element[index].gameObject.SetActive(true);

            m_Element[index].m_type = type;

            // Reset every field because the row is reused; stale values from the last list would
            // otherwise show or match in a search.
            m_Element[index].m_id = list[index];
            m_Element[index].m_name = string.Empty;
            m_Element[index].m_modelId = string.Empty;
            m_Element[index].m_icon = string.Empty;
            m_Element[index].m_animatorParm = "0";

            switch (type)
            {
                case EDITOR_PART.BIKINI:
                    {
                        // OnGetEquip posts a message when the id is missing or empty; a null
                        // result leaves the row with its default values.
                        var info = m_CSEditorData.OnGetEquip(EDITOR_PART.BIKINI, list[index]);
                        if (info == null)
                            break;

                        m_Element[index].m_id = info.m_Id;
                        m_Element[index].m_name = info.m_Name;
                        m_Element[index].m_modelId = info.m_Model;
                        m_Element[index].m_icon = info.m_Icon;

                        if (m_CSEditorData.m_NpcInfo.m_EquipBikini == m_Element[index].m_id)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }
                    }
                    break;

                case EDITOR_PART.DECORATION:
                    {
                        var info = m_CSEditorData.OnGetEquip(EDITOR_PART.DECORATION, list[index]);
                        if (info != null)
                        {
                            m_Element[index].m_id = info.m_Id;
                            m_Element[index].m_name = info.m_Name;
                            m_Element[index].m_modelId = info.m_Model;
                            m_Element[index].m_icon = info.m_Icon;

                            if (m_CSEditorData.m_NpcInfo.m_EquipDecoraction == m_Element[index].m_id)
                            {
                                m_Element[index].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[index];
                            }
                        }
                        else
                        {
                            // An unknown id can still be the literal "take off" entry; it is
                            // highlighted when the NPC has no decoration, so the empty choice
                            // appears selected.
                            if (list[index] == "take off" && string.IsNullOrEmpty(m_CSEditorData.m_NpcInfo.m_EquipDecoraction))
                            {
                                m_Element[index].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[index];
                            }
                        }
                    }
                    break;

                case EDITOR_PART.GLOVE:
                    {
                        var info = m_CSEditorData.OnGetEquip(EDITOR_PART.GLOVE, list[index]);
                        if (info == null)
                            break;

                        m_Element[index].m_id = info.m_Id;
                        m_Element[index].m_name = info.m_Name;
                        m_Element[index].m_modelId = info.m_Model;
                        m_Element[index].m_icon = info.m_Icon;

                        if (m_CSEditorData.m_NpcInfo.m_EquipGlove == m_Element[index].m_id)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }
                    }
                    break;

                case EDITOR_PART.HAIR:
                    {
                        var info = m_CSEditorData.OnGetEquip(EDITOR_PART.HAIR, list[index]);
                        if (info == null)
                            break;

                        m_Element[index].m_id = info.m_Id;
                        m_Element[index].m_name = info.m_Name;
                        m_Element[index].m_modelId = info.m_Model;
                        m_Element[index].m_icon = info.m_Icon;

                        if (m_CSEditorData.m_NpcInfo.m_EquipHair == m_Element[index].m_id)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }
                    }
                    break;

                case EDITOR_PART.SHOES:
                    {
                        var info = m_CSEditorData.OnGetEquip(EDITOR_PART.SHOES, list[index]);
                        if (info == null)
                            break;

                        m_Element[index].m_id = info.m_Id;
                        m_Element[index].m_name = info.m_Name;
                        m_Element[index].m_modelId = info.m_Model;
                        m_Element[index].m_icon = info.m_Icon;

                        if (m_CSEditorData.m_NpcInfo.m_EquipShose == m_Element[index].m_id)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }
                    }
                    break;

                case EDITOR_PART.WAIST:
                    {
                        var info = m_CSEditorData.OnGetEquip(EDITOR_PART.WAIST, list[index]);
                        if (info != null)
                        {
                            m_Element[index].m_id = info.m_Id;
                            m_Element[index].m_name = info.m_Name;
                            m_Element[index].m_modelId = info.m_Model;
                            m_Element[index].m_icon = info.m_Icon;

                            if (m_CSEditorData.m_NpcInfo.m_EquipWaist == m_Element[index].m_id)
                            {
                                m_Element[index].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[index];
                            }
                        }
                        else
                        {
                            // Same "take off" handling as decoration, checked against the waist
                            // slot.
                            if (list[index] == "take off" && string.IsNullOrEmpty(m_CSEditorData.m_NpcInfo.m_EquipWaist))
                            {
                                m_Element[index].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[index];
                            }
                        }
                    }
                    break;

                case EDITOR_PART.HEADGEAR:
                    {
                        var info = m_CSEditorData.OnGetEquip(EDITOR_PART.HEADGEAR, list[index]);
                        if (info != null)
                        {
                            m_Element[index].m_id = info.m_Id;
                            m_Element[index].m_name = info.m_Name;
                            m_Element[index].m_modelId = info.m_Model;
                            m_Element[index].m_icon = info.m_Icon;

                            if (m_CSEditorData.m_NpcInfo.m_EquipHeadgear == m_Element[index].m_id)
                            {
                                m_Element[index].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[index];
                            }
                        }
                        else
                        {
                            if (list[index] == "take off" && string.IsNullOrEmpty(m_CSEditorData.m_NpcInfo.m_EquipHeadgear))
                            {
                                m_Element[index].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[index];
                            }
                        }
                    }
                    break;

                case EDITOR_PART.FACE:
                    {
                        // Face entries have no icon, so the row's icon stays empty.
                        var info = m_CSEditorData.OnGetFace(list[index]);
                        if (info == null)
                            break;

                        m_Element[index].m_id = info.m_Id;
                        m_Element[index].m_name = info.m_Name;
                        m_Element[index].m_modelId = info.m_Model;

                        if (m_CSEditorData.m_NpcInfo.m_BodyFace == m_Element[index].m_id)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }
                    }
                    break;

                case EDITOR_PART.SKIN:
                    {
                        var info = m_CSEditorData.OnGetColor(list[index]);
                        if (info == null)
                            break;

                        m_Element[index].m_id = info.m_Id;
                        m_Element[index].m_name = info.m_Name;
                        // Skin rows put the three colour channels into the model field as text,
                        // one per line, and ShowInfo prints that field. Example: R 1, G 0.5, B 0
                        // gives three lines ending in 1, 0.5 and 0.
                        m_Element[index].m_modelId = "< R >" + info.R.ToString() + "\n" + "< G >" + info.G.ToString() + "\n" + "< B >" + info.B.ToString();

                        if (m_CSEditorData.m_NpcInfo.m_BodySkin == m_Element[index].m_id)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }
                    }
                    break;

                case EDITOR_PART.BREAST:
                    {
                        var info = m_CSEditorData.OnGetSize(list[index]);
                        if (info == null)
                            break;

                        m_Element[index].m_id = info.m_Id;
                        m_Element[index].m_name = info.m_Name;
                        // Breast rows store their four size values the same way, one per line, for
                        // ShowInfo to print.
                        m_Element[index].m_modelId = "< L >" + info.L.ToString() + "\n" + "< M >" + info.M.ToString() + "\n" + "< S >" + info.S.ToString() + "\n" + "< SS >" + info.SS.ToString();

                        if (m_CSEditorData.m_NpcInfo.m_BodyBreast == m_Element[index].m_id)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }
                    }
                    break;

                case EDITOR_PART.ACTION_FACE:
                    {
                        var info = m_CSEditorData.OnGetActionFace(list[index]);
                        if (info == null)
                            break;

                        m_Element[index].m_id = info.m_Id;
                        // Action rows take their name from the clip and keep the animator
                        // parameter string.
                        m_Element[index].m_name = info.m_Clip.name;
                        m_Element[index].m_animatorParm = info.m_Parm;

                        // A row becomes the choice if its id matches the stored clip or its
                        // parameter matches the stored parameter; when the two checks match
                        // different rows, the later row in the list ends up as m_ChooseTarget.
                        if (m_CSEditorData.m_NpcInfo.m_ActionFaceClip == m_Element[index].m_id)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }

                        if (m_CSEditorData.m_NpcInfo.m_ActionFaceParm == m_Element[index].m_animatorParm)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }
                    }
                    break;

                case EDITOR_PART.EMOTICONS:
                    {
                        var info = m_CSEditorData.OnGetEmoticons(list[index]);
                        if (info == null)
                            break;

                        m_Element[index].m_id = info.m_Id;
                        m_Element[index].m_name = info.m_Clip.name;
                        m_Element[index].m_animatorParm = info.m_Parm;

                        if (m_CSEditorData.m_NpcInfo.m_EmoticonsClip == m_Element[index].m_id)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }

                        if (m_CSEditorData.m_NpcInfo.m_EmoticonsParm == m_Element[index].m_animatorParm)
                        {
                            m_Element[index].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[index];
                        }
                    }
                    break;

                case EDITOR_PART.ACTION_BODY:
                    {
                        var info = m_CSEditorData.OnGetActionBody(list[index]);
                        if (info != null)
                        {
                            m_Element[index].m_id = info.m_Id;
                            m_Element[index].m_name = info.m_Clip.name;
                            m_Element[index].m_animatorParm = info.m_Parm;

                            // Body actions compare only the id; there is no parameter check.
                            if (m_CSEditorData.m_NpcInfo.m_ActionBody == m_Element[index].m_id)
                            {
                                m_Element[index].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[index];
                            }
                        }
                    }
                    break;
            }

            index++;
        }

        // Hide pooled rows beyond the list length; they keep their old values until reused.
        while (index < m_Element.Count)
            m_Element[index++].gameObject.SetActive(false);

        // Apply the current view type to every row, hidden ones included.
        SetShowViewType();
    }

    public void HideContainer()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the info panel from m_ShowInfoTarget: the icon is looked up across the atlases, the
    /// name is replaced by its language-table entry when one exists, and the layout depends on
    /// m_Type.
    /// </summary>
    public void ShowInfo()
    {
        IsSwitch = true;

        m_CSEditorData.SetEquipIcon(m_icon, m_ShowInfoTarget.m_icon);
        var name = m_ShowInfoTarget.m_name;
        if (m_CSEditorData.m_Language.ContainsKey(name))
            name = m_CSEditorData.m_Language[name];

        var text = "[00FFFF]編號:[-]" + CSColor.GetBBCode(255, 255, 255) + m_ShowInfoTarget.m_id + "\n\n"
                 + "[00FFFF]名稱:[-]" + CSColor.GetBBCode(255, 255, 255) + name + "\n\n"
                 + "[00FFFF]模型:[-]" + CSColor.GetBBCode(255, 255, 255) + m_ShowInfoTarget.m_modelId + "\n\n"
                 + "[00FFFF]icon:[-]" + CSColor.GetBBCode(255, 255, 255) + m_ShowInfoTarget.m_icon;

        // Skin and breast rows carry their values in the model field, so these layouts print it
        // under a different label and leave out the icon.
        if (m_Type == EDITOR_PART.SKIN)
        {
            text = "[00FFFF]編號:[-]" + CSColor.GetBBCode(255, 255, 255) + m_ShowInfoTarget.m_id + "\n\n"
                 + "[00FFFF]名稱:[-]" + CSColor.GetBBCode(255, 255, 255) + name + "\n\n"
                 + "[00FFFF]配色:[-]" + CSColor.GetBBCode(255, 255, 255) + m_ShowInfoTarget.m_modelId;
        }
        else if (m_Type == EDITOR_PART.BREAST)
        {
            text = "[00FFFF]編號:[-]" + CSColor.GetBBCode(255, 255, 255) + m_ShowInfoTarget.m_id + "\n\n"
                 + "[00FFFF]名稱:[-]" + CSColor.GetBBCode(255, 255, 255) + name + "\n\n"
                 + "[00FFFF]尺寸:[-]" + CSColor.GetBBCode(255, 255, 255) + m_ShowInfoTarget.m_modelId;
        }
        else if (m_Type == EDITOR_PART.ACTION_FACE || m_Type == EDITOR_PART.ACTION_BODY || m_Type == EDITOR_PART.EMOTICONS)
        {
            // Action layouts print the id first and the translated clip name second, plus the
            // animator parameter.
            text = "[00FFFF]名稱:" + CSColor.GetBBCode(255, 255, 255) + m_ShowInfoTarget.m_id + "\n\n"
                 + "[00FFFF]動作:" + CSColor.GetBBCode(255, 255, 255) + name + "\n\n"
                 + "[00FFFF]參數:" + CSColor.GetBBCode(255, 255, 255) + m_ShowInfoTarget.m_animatorParm;
        }

        // A highlighted hint line is put in front of the chosen layout.
        m_info.text = "[FF8B47]#按滑鼠右鍵即可關閉視窗#[-]\n\n" + text;
    }

    public void HideInfo()
    {
        // Clears the icon and text and resets IsSwitch; ShowContainer calls this on every refill.
        IsSwitch = false;

        m_icon.spriteName = string.Empty;
        m_info.text = string.Empty;
    }

    public void ClickChangeViewType()
    {
        // Cycles through four view types by adding one modulo 4, so value 3 wraps to 0.
        m_EditorViewType = (Editor_View)((((int)m_EditorViewType)+1) % 4);
        SetShowViewType();
    }

    /// <summary>
    /// Updates the header label, then pushes the view type to every pooled row.
    /// </summary>
    public void SetShowViewType()
    {
        switch (m_EditorViewType)
        {
            case Editor_View.ID:
                m_ShowViewType.text = "編號";
                break;
            case Editor_View.NAME:
                m_ShowViewType.text = "名字";
                break;
            case Editor_View.MODEL:
                m_ShowViewType.text = "模型";
                break;
            case Editor_View.ICON:
                m_ShowViewType.text = "icon";
                break;
        }

        for (int i = 0; i < m_Element.Count; i++)
        {
            m_Element[i].ChangeShowViewType(m_EditorViewType);
        }
    }

    public void HideModelState()
    {
        m_ModelState.SetActive(false);
    }

    /// <summary>
    /// Label text is the chosen row's model id followed by the number from
    /// CSEditorModelState.ComputeStateModel, so m_ChooseTarget must not be null when this runs.
    /// </summary>
    public void SetModelState(int state)
    {
        m_ModelStateIndex.text = m_ChooseTarget.m_modelId + CSEditorModelState.ComputeStateModel(state).ToString();
    }

    /// <summary>
    /// Caller's handler for the front selector; replaced on each SetModelState_Front call.
    /// </summary>
    System.Action<int> m_Callback_ModelStateFront;

    /// <summary>
    /// Shows the model-state panel, sets the front selector and label to the given state, then
    /// routes the selector's changes through Callback_ModelStateFront.
    /// </summary>
    public void SetModelState_Front(int state, System.Action<int> callback)
    {
        m_ModelState.SetActive(true);

        m_ModelStateFront.SetState(state);
        SetModelState(state);
        m_Callback_ModelStateFront = callback;
        m_ModelStateFront.SetCallback(Callback_ModelStateFront);
    }

    /// <summary>
    /// Refreshes the label before forwarding, so the caller's handler runs with the panel already
    /// updated; a null handler is skipped.
    /// </summary>
    void Callback_ModelStateFront(int result)
    {
        SetModelState(result);

        if (m_Callback_ModelStateFront != null)
            m_Callback_ModelStateFront(result);
    }

    System.Action<int> m_Callback_ModelStateNext;

    /// <summary>
    /// Same flow as SetModelState_Front for the next selector, with its own stored handler.
    /// </summary>
    public void SetModelState_Next(int state, System.Action<int> callback)
    {
        m_ModelState.SetActive(true);

        m_ModelStateNext.SetState(state);
        SetModelState(state);
        m_Callback_ModelStateNext = callback;
        m_ModelStateNext.SetCallback(Callback_ModelStateNext);
    }

    void Callback_ModelStateNext(int result)
    {
        SetModelState(result);

        if (m_Callback_ModelStateNext != null)
            m_Callback_ModelStateNext(result);
    }

    /// <summary>
    /// Filters the current list by the search text. It first refills from the stored full list so
    /// every candidate row is populated, keeps ids whose id, icon, model or name contain the text
    /// ignoring case, then refills with only those ids. An empty search text matches every row.
    /// </summary>
    public void SearchOnChange()
    {
        var list = new List<string>();

        ShowContainer(m_Type, m_BaseElementList, true);

        foreach (var E in m_Element)
        {
            var ok = false;
            if (E.m_id.IndexOf(m_SearchText.text, System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                ok = true;
            if (E.m_icon.IndexOf(m_SearchText.text, System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                ok = true;
            if (E.m_modelId.IndexOf(m_SearchText.text, System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                ok = true;
            if (E.m_name.IndexOf(m_SearchText.text, System.StringComparison.CurrentCultureIgnoreCase) >= 0)
                ok = true;

            // Only active rows count; hidden pool rows still hold values from earlier lists.
            if (ok && E.gameObject.activeSelf)
                list.Add(E.m_id);
        }

        ShowContainer(m_Type, list, true);
    }
}
