/*
 * Holds the editor's lookup tables (NPC records, face, size and colour entries, seven equipment
 * tables, action and emoticon lists) and the NPC selection being edited, and answers id lookups
 * from them. Each lookup returns null for an empty or unknown id, and the equipment lookup also
 * posts a message through CSEditorManager. Start caches the manager, UI info and character
 * singletons and builds the atlas map that SetEquipIcon searches. Lookups that use the manager or
 * character need Start to have run.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class CSEditorData : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; callers such as CSEditorContainer read it in their own Start.
    /// </summary>
    public static CSEditorData s_instance;

    [SerializeField]
    UIAtlas[] m_UIAtlas;

    CSEditorManager m_CSEditorManager;
    CSEditorUIInfo m_CSEditorUIInfo;
    CSEditorCharacter m_CSEditorCharacter;

    /// <summary>
    /// NPC records keyed by id, read by OnGetInfoByID.
    /// </summary>
    public Dictionary<string, CSEditorData_Npc> m_NpcData = new Dictionary<string, CSEditorData_Npc>();

    public Dictionary<string, CSEditorData_Face> m_bodyFace = new Dictionary<string, CSEditorData_Face>();
    public Dictionary<string, CSEditorData_Size> m_bodySize = new Dictionary<string, CSEditorData_Size>();
    public Dictionary<string, CSEditorData_Color> m_bodyColor = new Dictionary<string, CSEditorData_Color>();

    /// <summary>
    /// One table per equipment slot, keyed by id; OnGetEquip picks the table from the part type.
    /// </summary>
    public Dictionary<string, CSEditorData_Equip> m_equipHair = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipBiki = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipGlov = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipWais = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipShoe = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipDeco = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipHead = new Dictionary<string, CSEditorData_Equip>();

    /// <summary>
    /// Action lists assigned in the inspector; the lookups scan them in order and return the first
    /// entry whose id matches.
    /// </summary>
    [SerializeField]
    List<CSEditorData_Action> m_ListActionBody;

    [SerializeField]
    List<CSEditorData_Action> m_ListActionFace;

    /// <summary>
    /// Alternative lists that OnGetActionBody and OnGetActionFace search when the old mode is not
    /// active.
    /// </summary>
    [SerializeField]
    List<CSEditorData_Action> m_ListActionBody_New;

    [SerializeField]
    List<CSEditorData_Action> m_ListActionFace_New;

    [SerializeField]
    List<CSEditorData_Action> m_ListEmoticons;

    public List<CSEditorData_Action> ListActionBody
    {
        get { return m_ListActionBody; }
    }

    public List<CSEditorData_Action> ListActionFace
    {
        get { return m_ListActionFace; }
    }

    public List<CSEditorData_Action> ListActionBody_New
    {
        get { return m_ListActionBody_New; }
    }

    public List<CSEditorData_Action> ListActionFace_New
    {
        get { return m_ListActionFace_New; }
    }

    public List<CSEditorData_Action> ListEmoticons
    {
        get { return m_ListEmoticons; }
    }

    /// <summary>
    /// Current selection for the NPC being edited, one id or parameter per slot; CSEditorContainer
    /// compares rows against it to choose the highlight.
    /// </summary>
    public CSEditorData_Npc m_NpcInfo = new CSEditorData_Npc();

    /// <summary>
    /// Atlas name to atlas, filled by SetAllAtlas.
    /// </summary>
    public Dictionary<string, UIAtlas> m_AllAtlas = new Dictionary<string, UIAtlas>();

    /// <summary>
    /// Maps a stored name to display text; ShowInfo uses the entry when the key exists.
    /// </summary>
    public Dictionary<string, string> m_Language = new Dictionary<string, string>();

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        m_CSEditorManager = CSEditorManager.s_instance;
        m_CSEditorUIInfo = CSEditorUIInfo.s_instance;
        m_CSEditorCharacter = CSEditorCharacter.s_instance;

        SetAllAtlas();
    }

    void Update()
    {
    }

    public CSEditorData_Npc OnGetInfoByID(string id)
    {
        if (string.IsNullOrEmpty(id) == false && m_NpcData.ContainsKey(id))
        {
            return m_NpcData[id];
        }

        return null;
    }
    
    /// <summary>
    /// The part name is resolved only for the messages. A known id returns its entry; an unknown id
    /// posts a not-found message and a null or empty id a not-filled message, both returning null.
    /// Part types outside the seven slots find nothing and post the not-found message.
    /// </summary>
    public CSEditorData_Equip OnGetEquip(EDITOR_PART PART, string id)
    {
        string partName = string.Empty;
        switch (PART)
        {
            case EDITOR_PART.HAIR       : partName = "頭髮"; break;
            case EDITOR_PART.BIKINI     : partName = "衣服"; break;
            case EDITOR_PART.GLOVE      : partName = "手套"; break;
            case EDITOR_PART.WAIST      : partName = "腰帶"; break;
            case EDITOR_PART.SHOES      : partName = "鞋子"; break;
            case EDITOR_PART.DECORATION : partName = "裝飾"; break;
            case EDITOR_PART.HEADGEAR   : partName = "頭套"; break;
        }

        if(string.IsNullOrEmpty(id)==false)
        {
            switch (PART)
            {
                case EDITOR_PART.HAIR       : if (m_equipHair.ContainsKey(id)) return m_equipHair[id]; break;
                case EDITOR_PART.BIKINI     : if (m_equipBiki.ContainsKey(id)) return m_equipBiki[id]; break;
                case EDITOR_PART.GLOVE      : if (m_equipGlov.ContainsKey(id)) return m_equipGlov[id]; break;
                case EDITOR_PART.WAIST      : if (m_equipWais.ContainsKey(id)) return m_equipWais[id]; break;
                case EDITOR_PART.SHOES      : if (m_equipShoe.ContainsKey(id)) return m_equipShoe[id]; break;
                case EDITOR_PART.DECORATION : if (m_equipDeco.ContainsKey(id)) return m_equipDeco[id]; break;
                case EDITOR_PART.HEADGEAR   : if (m_equipHead.ContainsKey(id)) return m_equipHead[id]; break;
            }

            m_CSEditorManager.OnShowMessage("找不到" + partName + "的資料");
        }
        else
        {
            m_CSEditorManager.OnShowMessage("沒填" + partName + "的資料");
        }

        return null;
    }

    /// <summary>
    /// Unlike OnGetEquip, the body lookups return null without posting a message.
    /// </summary>
    public CSEditorData_Face OnGetFace(string id)
    {
        if (string.IsNullOrEmpty(id) == false && m_bodyFace.ContainsKey(id))
        {
            return m_bodyFace[id];
        }

        return null;
    }

    public CSEditorData_Color OnGetColor(string id)
    {
        if (string.IsNullOrEmpty(id) == false && m_bodyColor.ContainsKey(id))
        {
            return m_bodyColor[id];
        }

        return null;
    }

    public CSEditorData_Size OnGetSize(string id)
    {
        if (string.IsNullOrEmpty(id) == false && m_bodySize.ContainsKey(id))
        {
            return m_bodySize[id];
        }

        return null;
    }

    /// <summary>
    /// The list depends on the character's action type: old mode searches m_ListActionBody, any
    /// other mode the _New list.
    /// </summary>
    public CSEditorData_Action OnGetActionBody(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            if (m_CSEditorCharacter.m_ActionType == Editor_ActionType.Old)
            {
                foreach (var data in m_ListActionBody)
                {
                    if (data.m_Id == id)
                        return data;
                }
            }
            else
            {
                foreach (var data in m_ListActionBody_New)
                {
                    if (data.m_Id == id)
                        return data;
                }
            }
        }

        return null;
    }

    public CSEditorData_Action OnGetActionFace(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            // Face actions pick their list by the manager's editor version rather than the
            // character's action type.
            if (CSEditorManager.s_instance.m_Editor_Version == Editor_Ver.Old)
            {
                foreach (var data in m_ListActionFace)
                {
                    if (data.m_Id == id)
                        return data;
                }
            }
            else
            {
                foreach (var data in m_ListActionFace_New)
                {
                    if (data.m_Id == id)
                        return data;
                }
            }
        }

        return null;
    }

    public CSEditorData_Action OnGetEmoticons(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            foreach (var data in m_ListEmoticons)
            {
                if (data.m_Id == id)
                    return data;
            }
        }

        return null;
    }

    public string OnFindFile(string FileName)
    {
        // Example: file name "abc" becomes abc.txt inside the manager's save folder.
        return Path.Combine(m_CSEditorManager.m_SaveFilePath, FileName + ".txt");
    }

    /// <summary>
    /// Keys atlases by name and skips null slots; Dictionary.Add throws on a duplicate key, so two
    /// atlases with the same name, or a second call, fail.
    /// </summary>
    public void SetAllAtlas()
    {
        foreach (var A in m_UIAtlas)
        {
            if (A != null)
            {
                m_AllAtlas.Add(A.name, A);
            }
        }
    }

    /// <summary>
    /// Points the sprite at the first atlas found in the map that contains the icon. A null or
    /// empty name, or a name no atlas has, clears the sprite name, and a miss is also logged.
    /// </summary>
    public void SetEquipIcon(UISprite sprite, string IconName)
    {
        if (sprite == null)
            return;

        if (IconName == null || IconName == string.Empty)
        {
            sprite.spriteName = string.Empty;
            return;
        }

        UIAtlas target = null;
        foreach (var A in m_AllAtlas)
        {
            var ISprite = A.Value.GetSprite(IconName);

            if (ISprite != null)
            {
                target = A.Value;
                break;
            }
        }

        if (target != null)
        {
            sprite.atlas = target;
            sprite.spriteName = IconName;
            return;
        }

        sprite.spriteName = string.Empty;
        Debug.Log("can not foun icon : " + IconName);
    }
}

/// <summary>
/// Serializable selection record; each field is an id matched against entry ids, except the two
/// parameter fields, which match animator parameter strings.
/// </summary>
[System.Serializable]
public class CSEditorData_Npc
{
    public string m_EquipHair;
    public string m_EquipBikini;
    public string m_EquipGlove;
    public string m_EquipWaist;
    public string m_EquipShose;
    public string m_EquipDecoraction;
    public string m_EquipHeadgear;

    public string m_BodyFace;
    public string m_BodySkin;
    public string m_BodyBreast;

    public string m_ActionFaceClip;
    public string m_ActionFaceParm;

    public string m_ActionBody;

    public string m_EmoticonsClip;
    public string m_EmoticonsParm;
}

public class CSEditorData_Equip
{
    public string m_Id;
    public string m_Model;
    public string m_Name;
    public string m_Icon;
    public int    m_Quality;
}

public class CSEditorData_Face
{
    public string m_Id;
    public string m_Name;
    public string m_Model;
}

public class CSEditorData_Color
{
    public string m_Id;
    public string m_Name;

    public float R;
    public float G;
    public float B;
}

public class CSEditorData_Size
{
    public string m_Id;
    public string m_Name;

    public float L;
    public float M;
    public float S;
    public float SS;
}

/// <summary>
/// Inspector-assigned action entry; m_Clip supplies the display name and m_Parm the animator
/// parameter compared with the NPC selection.
/// </summary>
[System.Serializable]
public class CSEditorData_Action
{
    public string m_Id;

    public AnimationClip m_Clip;

    public string m_Parm;
}
