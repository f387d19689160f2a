/*
 * Builds a character from swappable parts. Skinned parts are shown by pre-made renderers that take
 * over another prefab's mesh, materials and remapped bones. Rigid items are parented under named
 * bones. ChangePart and AttachPart each start an async prefab load. They store the part, model and
 * callback in fields that ChangeLoadFinish and AttachLoadFinish read later. So only one pending
 * change and one pending attach are tracked at a time, and a newer call replaces the part and
 * callback the earlier load will use. Failed loads are reported and retried once with the part's
 * database default.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSPartAvatarChar : MonoBehaviour
{
    /// <summary>
    /// One renderer per part, created in Awake. Changing a part replaces this renderer's mesh,
    /// bones and materials instead of creating new objects.
    /// </summary>
    private Dictionary<PART, SkinnedMeshRenderer> m_targetRenderers = new Dictionary<PART, SkinnedMeshRenderer>();
    /// <summary>
    /// Attached objects keyed by part. AttachPart destroys and removes an entry before loading a
    /// different model for that part.
    /// </summary>
    private Dictionary<PART, GameObject> m_attachObject = new Dictionary<PART, GameObject>();
    /// <summary>
    /// Every transform under the avatar, inactive ones included, captured in Awake before the part
    /// renderers are added. Loaded meshes are rebound to these bones by name.
    /// </summary>
    private Transform[] m_targetBones;
    /// <summary>
    /// Name of the last successfully loaded object per part. ChangePart compares it with the
    /// requested model to skip reloading.
    /// </summary>
    private Dictionary<PART, string> m_ChangeObject = new Dictionary<PART, string>();
    /// <summary>
    /// Bone each attachable part hangs from; AttachPart gives up on any part missing here.
    /// HEADGEAR, DECORATION and FACE all use the same head bone.
    /// </summary>
    private static Dictionary<PART, string> s_attachDummyName;
    public static bool s_IsUnloadUnusedAssets = false;

    public Dictionary<PART, string> GetChangeObject()
    {
        return m_ChangeObject;
    }

    static CSPartAvatarChar()
    {
        s_attachDummyName = new Dictionary<PART, string>();
        s_attachDummyName.Add(PART.WAIST, "Bip001 Spine");
        s_attachDummyName.Add(PART.DECORATION, "Bip001 Head");
        s_attachDummyName.Add(PART.HEADGEAR, "Bip001 Head");
        s_attachDummyName.Add(PART.FACE, "Bip001 Head");
    }

    void Awake()
    {
        {
            m_attachObject = new Dictionary<PART, GameObject>();
            m_ChangeObject = new Dictionary<PART, string>();
            m_targetBones = GetComponentsInChildren<Transform>(true);
            // Creates one child for each PART value 0 through 9, named after the value. Each child
            // gets a skinned renderer on the avatar's layer with shadows off and offscreen
            // updating on, so swapped meshes keep animating when not visible.
            for (int i = 0; i < 10; ++i)
            {
                GameObject gTmp = new GameObject();
                gTmp.name = ((PART)i).ToString();
                gTmp.layer = this.gameObject.layer;
                gTmp.transform.parent = this.transform;
                m_targetRenderers.Add((PART)i, gTmp.AddComponent<SkinnedMeshRenderer>());
                m_targetRenderers[(PART)i].receiveShadows = false;
                m_targetRenderers[(PART)i].updateWhenOffscreen = true;
                m_targetRenderers[(PART)i].castShadows = false;
            }
        }
    }

    /// <summary>
    /// Pre-order depth-first search: each child's name is checked before its own subtree, and the
    /// first match wins. The starting transform itself is never compared, and null is returned when
    /// nothing matches.
    /// </summary>
    public Transform FindDummy(Transform tr, string dummyName)
    {
        foreach (Transform child in tr)
        {
            if (child.name == dummyName) return child;
            Transform findNode = FindDummy(child, dummyName);
            if (findNode != null) return findNode;
        }
        return null;
    }



    private PART m_ChangePart;
    private System.Action<GameObject> m_ChangeCallback;
    private string m_ChangeModel;
    public void ChangePart(PART part, string model, System.Action<GameObject> Callback = null)
    {
        m_ChangePart = part;
        m_ChangeCallback = Callback;
        //檢查上次穿的衣服跟這次一樣
        if (m_ChangeObject.ContainsKey(part) && m_ChangeObject[part] == model)
        {
            // A repeat request for the same model only re-shows the renderer, since an empty model
            // or the hair rule in ChangeLoadFinish may have hidden it without changing the
            // recorded name.
            m_targetRenderers[part].enabled = true;
            if (m_ChangeCallback != null)
            {
                m_ChangeCallback(null);
            }
            return;
        }
        // With the broken-to-naked flag off, an empty model means the part's default. With it on,
        // an empty model leaves the part hidden below.
        if (CSDataCenter.s_instance.m_BrokenToNaked == false && string.IsNullOrEmpty(model))
        {
            model = CSDatabase.instance.GetDefaultModelByPart(part);
        }

        if (string.IsNullOrEmpty(model))
        {
            m_targetRenderers[part].enabled = false;
            if (m_ChangeCallback != null)
            {
                m_ChangeCallback(null);
            }
        }
        else
        {
            m_ChangeModel = model;
            // The loaded instance, or null on failure, arrives in ChangeLoadFinish.
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync(model, "Prefab/Avatar", IsLoadAssetBoundle: true, ChangeLoadFinish);
        }
    }

    private void ChangeLoadFinish(GameObject go)
    {
        if (go != null)
        {
            SkinnedMeshRenderer smr = go.GetComponentInChildren<SkinnedMeshRenderer>();
            List<Transform> ltf = new List<Transform>();
            // For each bone of the source mesh, the first avatar transform with the same name is
            // taken. Unmatched bones are dropped, so the bone list can be shorter than the
            // source's.
            foreach (Transform SMRT in smr.bones)
            {
                foreach (Transform AvatarSMRT in m_targetBones)
                {
                    if (AvatarSMRT.name == SMRT.name)
                    {
                        ltf.Add(AvatarSMRT);
                        break;
                    }
                }
            }
            m_targetRenderers[m_ChangePart].enabled = true;
            m_targetRenderers[m_ChangePart].bones = ltf.ToArray();
            m_targetRenderers[m_ChangePart].sharedMesh = smr.sharedMesh;
            m_targetRenderers[m_ChangePart].materials = smr.materials;

            // The skip check in ChangePart only fires when this recorded object name equals the
            // model string later passed in.
            if (m_ChangeObject.ContainsKey(m_ChangePart))
            { m_ChangeObject[m_ChangePart] = go.name; }
            else
            { m_ChangeObject.Add(m_ChangePart, go.name); }
            CSCommonFunctionScript.ReSetShader(go);
            // Only the mesh and materials are kept, so the loaded instance is destroyed. The
            // callback still receives this reference.
            GameObject.Destroy(go);
            if (s_IsUnloadUnusedAssets)
            {
                Resources.UnloadUnusedAssets();
            }
            if (m_ChangeCallback != null)
            {
                m_ChangeCallback(go);
            }
        }
        else
        {
            // When cloth fails to load while headgear is attached, hair is hidden and its recorded
            // name cleared instead of falling back to a default.
            if (m_ChangePart == PART.CLOTH && m_attachObject.ContainsKey(PART.HEADGEAR))
            {
                m_ChangeObject[PART.HAIR] = string.Empty;
                m_targetRenderers[PART.HAIR].enabled = false;
                if (m_ChangeCallback != null)
                {
                    m_ChangeCallback(null);
                }
            }
            else
            {
                //***發生爛衣服,回預設資料庫的值(進這就code不好了)
                //brokencloths
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("資料錯誤", "ChangePart", "找不到model");
                }
                // Limits retries to one. For example, if model X fails and the default D differs,
                // ChangePart is called again with an empty model and loads D. If D then fails, the
                // stored model equals D, so the callback gets null and no further retry happens.
                if (m_ChangeModel == CSDatabase.instance.GetDefaultModelByPart(m_ChangePart))
                {
                    if (m_ChangeCallback != null) m_ChangeCallback(null);
                }
                else
                {
                    ChangePart(m_ChangePart, string.Empty, m_ChangeCallback);
                }
            }
        }
    }

    private PART m_AttachPart;
    private Transform m_AttachDummy;
    private System.Action<GameObject> m_AttachCallback;
    private string m_AttachModel;
    /// <summary>
    /// If the same model is already attached, only the callback runs. Otherwise the old object is
    /// destroyed before the new one loads. Empty models always fall back to the default, with no
    /// flag check as in ChangePart.
    /// </summary>
    public void AttachPart(PART part, string model, System.Action<GameObject> Callback = null)
    {
        m_AttachCallback = Callback;
        m_AttachPart = part;
        if (m_attachObject.ContainsKey(part))
        {
            if (m_attachObject[part].name == model)
            {
                if (m_AttachCallback != null) m_AttachCallback(null);
                return;
            }
            Destroy(m_attachObject[part]);
            m_attachObject.Remove(part);
        }
        if (string.IsNullOrEmpty(model))
        {
            model = CSDatabase.instance.GetDefaultModelByPart(part);
        }

        if (string.IsNullOrEmpty(model))
        {
            if (m_AttachCallback != null) m_AttachCallback(null);
            return;
        }

        if (!s_attachDummyName.ContainsKey(part))
        {
            if (m_AttachCallback != null) m_AttachCallback(null);
            return;
        }

        string attachDummyName = s_attachDummyName[part];
        // The bone is searched on every call. If it is not found, the load is skipped and the
        // callback gets null.
        m_AttachDummy = FindDummy(this.transform, attachDummyName);
        if (m_AttachDummy == null)
        {
            Debug.Log(attachDummyName + " doesn't found!!");
            if (m_AttachCallback != null) m_AttachCallback(null);
            return;
        }
        m_AttachModel = model;
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync(model, "Prefab/Avatar", IsLoadAssetBoundle: true, AttachLoadFinish);
    }

    private void AttachLoadFinish(GameObject go)
    {
        if (go != null)
        {
            go.layer = this.gameObject.layer;
            // Snaps the object onto the stored bone with zero offset, unit scale and no rotation.
            go.transform.parent = m_AttachDummy;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            go.GetComponent<Renderer>().castShadows = false;
            go.GetComponent<Renderer>().receiveShadows = false;
            // Relies on AttachPart having already removed any earlier entry for this part.
            m_attachObject.Add(m_AttachPart, go);

            CSCommonFunctionScript.ReSetShader(go);

            Resources.UnloadUnusedAssets();
            if (m_AttachCallback != null) m_AttachCallback(go);
        }
        else
        {
            //***發生爛衣服,回預設資料庫的值(進這就code不好了)
            //brokencloths
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "AttachPart", "找不到model");
            }
            // Same single-retry rule as ChangeLoadFinish: the default is tried once, and a failure
            // of the default itself ends with a null callback.
            if (m_AttachModel == CSDatabase.instance.GetDefaultModelByPart(m_AttachPart))
            {
                if (m_AttachCallback != null) m_AttachCallback(null);
            }
            else
            {
                AttachPart(m_AttachPart, string.Empty, m_AttachCallback);
            }
        }
    }

    private void SetNewShader(GameObject go)
    {
        Renderer rend = go.GetComponent<SkinnedMeshRenderer>();
        if (rend == null)
        {
            rend = go.GetComponentInChildren<SkinnedMeshRenderer>();
            if (rend == null)
            {
                rend = go.GetComponent<MeshRenderer>();
                if (rend == null)
                {
                    rend = go.GetComponentInChildren<MeshRenderer>();
                }
            }
        }
        if (rend != null)
        {
            foreach (Material mat in rend.materials)
            {
                Texture tmp = mat.GetTexture("_MainTex");
                mat.shader = Shader.Find("Studio/Toon/Color");
                mat.SetTexture("_ColorBase", tmp);
                mat.SetFloat("_InkSize", 0);
            }
        }
    }

    /// <summary>
    /// Tints the body, the face renderer and any attached face object. Unity's material property
    /// gives each renderer its own material instance, so the tint does not reach shared materials.
    /// </summary>
    public void ChangeSkinColor(Color color)
    {
        m_targetRenderers[PART.BODY].material.color = color;
        m_targetRenderers[PART.FACE].material.color = color;
        if (m_attachObject.ContainsKey(PART.FACE))
        { m_attachObject[PART.FACE].GetComponent<Renderer>().material.color = color; }
    }

    public void ChangeBreastSize(int index, float size)
    {
        // The body always gets the weight. Bikini and pants are updated only when they currently
        // hold a mesh and their weight differs.
        m_targetRenderers[PART.BODY].SetBlendShapeWeight(index, size);
        if (m_targetRenderers[PART.BIKINI] != null && m_targetRenderers[PART.BIKINI].sharedMesh != null && m_targetRenderers[PART.BIKINI].GetBlendShapeWeight(index) != size)
        {
            m_targetRenderers[PART.BIKINI].SetBlendShapeWeight(index, size);
        }
        if (m_targetRenderers[PART.PANTS] != null && m_targetRenderers[PART.PANTS].sharedMesh != null && m_targetRenderers[PART.PANTS].GetBlendShapeWeight(index) != size)
        {
            m_targetRenderers[PART.PANTS].SetBlendShapeWeight(index, size);
        }
    }

    public void EnableBikini(bool enable)
    {
        // Hides the bikini by deactivating its GameObject rather than disabling the renderer,
        // which leaves its enabled state as ChangePart set it.
        m_targetRenderers[PART.BIKINI].gameObject.SetActive(enable);
    }

    /// <summary>
    /// Prepares an object tagged for explosion on layer 16. A skinned mesh is rebound to the
    /// avatar's bones by name, using the same matching as ChangeLoadFinish. Any other object is
    /// snapped onto the head bone like an attachment.
    /// </summary>
    public void CloneExploadeBikini(GameObject GO)
    {
        if (GO == null)
        {
            return;
        }

        var blendMesh = GO.GetComponentInChildren<SkinnedMeshRenderer>();
        if (blendMesh != null)
        {
            blendMesh.gameObject.tag = "Exploder";
            blendMesh.GetComponent<Renderer>().castShadows = false;
            blendMesh.GetComponent<Renderer>().receiveShadows = false;
            blendMesh.gameObject.layer = 16;

            List<Transform> ltf = new List<Transform>();
            foreach (Transform SMRT in blendMesh.bones)
            {
                foreach (Transform AvatarSMRT in m_targetBones)
                {
                    if (AvatarSMRT.name == SMRT.name)
                    {
                        ltf.Add(AvatarSMRT);
                        break;
                    }
                }
            }
            blendMesh.bones = ltf.ToArray();
        }
        else
        {
            string attachDummyName = s_attachDummyName[PART.HEADGEAR];
            // Overwrites the stored attach bone, which AttachLoadFinish also reads if an attach
            // load is still pending.
            m_AttachDummy = FindDummy(this.transform, attachDummyName);

            GO.transform.parent = m_AttachDummy;
            GO.transform.localPosition = Vector3.zero;
            GO.transform.localScale = Vector3.one;
            GO.transform.localRotation = Quaternion.identity;
            GO.gameObject.tag = "Exploder";
            GO.GetComponent<Renderer>().castShadows = false;
            GO.GetComponent<Renderer>().receiveShadows = false;
            GO.gameObject.layer = 16;

            CSCommonFunctionScript.ReSetShader(GO);
        }
    }

}
