/*
 * Assembles a character from parts on its own skeleton. Awake collects every transform under this
 * object and creates one child SkinnedMeshRenderer for each EDITOR_PART value from 0 to 13.
 * ChangePart loads a prefab from Resources, copies its skinned mesh and materials onto the
 * matching renderer with the bones remapped by name to this rig, and then destroys the loaded
 * copy. AttachPart instead parents the loaded object under a named bone and keeps it, one object
 * per part. Face attachments get their own cloned material whose second texture SetFaceTexture
 * swaps. Skin colour and blend-shape weights act on these renderers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class CSEditorAvatar : MonoBehaviour
{
    public Texture[] m_FaceTexture;

    /// <summary>
    /// Filled in Awake for parts 0–13. Reading any other key throws.
    /// </summary>
    public Dictionary<EDITOR_PART, SkinnedMeshRenderer> m_targetRenderers = new Dictionary<EDITOR_PART, SkinnedMeshRenderer>();

    /// <summary>
    /// Holds at most one attached object per part. AttachPart destroys and removes the old one
    /// before loading a new one.
    /// </summary>
    private Dictionary<EDITOR_PART, GameObject> m_attachObject = new Dictionary<EDITOR_PART, GameObject>();

    /// <summary>
    /// Taken before the part children are created, so bone remapping sees only the original rig.
    /// Inactive transforms are included.
    /// </summary>
    Transform[] m_targetBones;

    /// <summary>
    /// Maps each attachable part to the bone it hangs from. Only WAIST, DECORATION, HEADGEAR and
    /// FACE have entries, and AttachPart reports null for any other part.
    /// </summary>
    static Dictionary<EDITOR_PART, string> s_attachDummyName;

    EDITOR_PART m_ChangePart;
    System.Action<GameObject> m_ChangeCallback;
    System.Action<GameObject> m_AttachCallback;
    Transform m_AttachDummy;
    EDITOR_PART m_AttachPart;

    public Material m_SourceFaceMaterial;
    Material m_FaceMaterial;
    int m_NowFaceIndex;

    static CSEditorAvatar()
    {
        s_attachDummyName = new Dictionary<EDITOR_PART, string>();
        s_attachDummyName.Add(EDITOR_PART.WAIST, "Bip001 Spine");
        s_attachDummyName.Add(EDITOR_PART.DECORATION, "Bip001 Head");
        s_attachDummyName.Add(EDITOR_PART.HEADGEAR, "Bip001 Head");
        s_attachDummyName.Add(EDITOR_PART.FACE, "Bip001 Head");
    }

    private void Awake()
    {
        m_attachObject = new Dictionary<EDITOR_PART, GameObject>();
        m_targetBones = GetComponentsInChildren<Transform>(true);

        // Casts 0–13 to EDITOR_PART. Dictionary.Add throws on a repeated key, so this loop can run
        // only once per object.
        for (int i = 0; i < 14; i++)
        {
            GameObject subPart = new GameObject();
            subPart.name = ((EDITOR_PART)i).ToString();
            subPart.layer = this.gameObject.layer;
            subPart.transform.parent = this.transform;
            m_targetRenderers.Add((EDITOR_PART)i, subPart.AddComponent<SkinnedMeshRenderer>());
            m_targetRenderers[(EDITOR_PART)i].receiveShadows = false;

            // Keeps the skinned mesh updating even while the renderer is outside the camera view.
            m_targetRenderers[(EDITOR_PART)i].updateWhenOffscreen = true;
            // Only the listed body parts have shadow casting turned off. The other parts keep the
            // renderer default.
            switch ((EDITOR_PART)i)
            {
                    // avator
                case EDITOR_PART.HAIR:
                case EDITOR_PART.BODY:
                case EDITOR_PART.BIKINI:
                case EDITOR_PART.HANDS:
                case EDITOR_PART.LEGS:
                case EDITOR_PART.FACE:
                    m_targetRenderers[(EDITOR_PART)i].castShadows = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Depth-first search of the children of tr, returning the first match in child order. tr
    /// itself is not tested, and null means no descendant has that name.
    /// </summary>
    public Transform FindDummy(Transform tr, string dummyName)
    {
        foreach (Transform subTr in tr)
        {
            if (subTr.name == dummyName)
                return subTr;

            Transform tmp = FindDummy(subTr, dummyName);
            if (tmp != null)
                return tmp;
        }
        return null;
    }

    /// <summary>
    /// An empty model disables the part's renderer and passes null to the callback. Otherwise the
    /// prefab under "Prefab/Avatar/" is loaded synchronously. A name that is not found reaches
    /// ChangeLoadFinish as null, which also disables the renderer.
    /// </summary>
    public void ChangePart(EDITOR_PART part, string model,  System.Action<GameObject> Callback = null)
    {
        m_ChangePart = part;
        m_ChangeCallback = Callback;

        if (string.IsNullOrEmpty(model) == true)
        {
            //使用空檔
            m_targetRenderers[part].enabled = false;
            if (m_ChangeCallback != null)
            {
                m_ChangeCallback(null);
            }
            return;
        }


        GameObject tmpLoadGO = Resources.Load("Prefab/Avatar/" + model) as GameObject;
        GameObject tmpGO = null;
        if (tmpLoadGO != null)
        {
            tmpGO = Instantiate(tmpLoadGO) as GameObject;
        }
        
        ChangeLoadFinish(tmpGO);
    }

    private void ChangeLoadFinish(GameObject go)
    {
        if (go != null)
        {
            SkinnedMeshRenderer smr = go.GetComponentInChildren<SkinnedMeshRenderer>();
            List<Transform> tmp = new List<Transform>();
            // For each source bone, the first rig transform with the same name is added, so the
            // new bone array follows the source order. For example, source bones [Pelvis, Spine]
            // become this rig's Pelvis and Spine in that order. A source bone with no same-named
            // transform adds nothing.
            foreach (var u in smr.bones)
            {
                foreach (Transform i in m_targetBones)
                {
                    if (i.name != u.name)
                    {
						continue;
					}
					
                        tmp.Add(i);
                        break;
                }
            }


            // The loaded instance is used only as a source. Its mesh and materials move to this
            // object's renderer, and the instance itself is destroyed below.
            m_targetRenderers[m_ChangePart].enabled = true;
            m_targetRenderers[m_ChangePart].bones = tmp.ToArray();
            m_targetRenderers[m_ChangePart].sharedMesh = smr.sharedMesh;
            m_targetRenderers[m_ChangePart].materials = smr.materials;

            if (m_ChangeCallback != null)
            {
                // The callback runs before Destroy, so it can read the loaded instance but must
                // not keep it.
                m_ChangeCallback(go);
            }
            Destroy(go);
			
            // Asks Unity to free assets that are no longer referenced, such as the loaded prefab.
            Resources.UnloadUnusedAssets();
        }
        else
        {
            m_targetRenderers[m_ChangePart].enabled = false;
            if (m_ChangeCallback != null)
            {
                m_ChangeCallback(null);
            }
        }        
    }

    public void AttachPart(EDITOR_PART part, string model, System.Action<GameObject> Callback = null)
    {
        m_AttachCallback = Callback;
        m_AttachPart = part;

        if (m_attachObject.ContainsKey(part))
        {
            // The previous attachment is removed first, so it is gone even if the new load fails
            // or the model is empty.
            Destroy(m_attachObject[part]);
            m_attachObject.Remove(part);
        }

        if (string.IsNullOrEmpty(model) == true)
        {
            //使用空檔
            if (m_AttachCallback != null)
            {
                m_AttachCallback(null);
            }
            return;
        }


        // Parts without a bone name in s_attachDummyName cannot be attached.
        if (s_attachDummyName.ContainsKey(part) == false)
        {
            if (m_AttachCallback != null)
            {
                m_AttachCallback(null);
            }
            return;
        }

        string dummyName = s_attachDummyName[part];
        // Searched from this object's transform, so the bone must be a descendant of it.
        m_AttachDummy = FindDummy(this.transform, dummyName);


        if (m_AttachDummy == null)
        {
            Debug.Log(dummyName + " doesn't found!!");
            if (m_AttachCallback != null)
            {
                m_AttachCallback(null);
            }
            return;
        }

		GameObject tmpLoadGO = Resources.Load("Prefab/Avatar/" + model) as GameObject;
		if(tmpLoadGO != null)
		{
			GameObject tmpGO = Instantiate(tmpLoadGO) as GameObject;
			AttachLoadFinish(tmpGO);
		}
    }

    private void AttachLoadFinish(GameObject go)
    {
        if (go != null)
        {
            go.layer = this.gameObject.layer;
            // Parents the object to the bone and resets its local transform, so it sits at the
            // bone's origin with the bone's orientation at unit scale.
            go.transform.parent = m_AttachDummy;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;

            // 2015/6/26 改死板板的 if, else, 避免動態 load (真假髮切換等) 遺蹟導致 error
            if ((int)CSEditorManager.s_instance.m_Editor_Version == 0)		
            {
                go.GetComponent<Renderer>().castShadows = false;
                go.GetComponent<Renderer>().receiveShadows = false;

                if (m_AttachPart == EDITOR_PART.FACE)
                {
                    // A face material is cloned only when face textures are assigned.
                    if (m_FaceTexture != null)
                    {
                        if (m_FaceTexture.Length > 0)
                        {
                            CloneFaceMaterial(go);
                        }
                    }
                }
            }
            else
            {
                // 因為測試區細項美術側沒有做所以先用另一個方式乍
                if (m_AttachPart == EDITOR_PART.FACE)
                {
                    if (go.transform.Find("CH00F001_BASE") != null)
                    {
                        go.transform.Find("CH00F001_BASE").GetComponent<Renderer>().castShadows = false;
                        go.transform.Find("CH00F001_BASE").GetComponent<Renderer>().receiveShadows = false;
                    }
                    if (m_FaceTexture != null)
                    {
                        if (m_FaceTexture.Length > 0)
                        {
                            CloneFaceMaterial(go);
                        }
                    }
                }
                else
                {
                    go.GetComponent<Renderer>().castShadows = false;
                    go.GetComponent<Renderer>().receiveShadows = false;
                }
            }

            // Add to the dictionary.
            m_attachObject.Add(m_AttachPart, go);

            Resources.UnloadUnusedAssets();
        }

        if (m_AttachCallback != null)
        {
            m_AttachCallback(go);
        }
    }

    private void CloneFaceMaterial(GameObject Model)
    {
        // Reset so that the SetFaceTexture(0) call at the end always applies, since no real index
        // equals int.MaxValue.
        m_NowFaceIndex = int.MaxValue;

        Material SourceMaterial;
        SkinnedMeshRenderer SourceSkinnedMeshRenderer = Model.GetComponentInChildren<SkinnedMeshRenderer>();
        MeshRenderer SourceMeshRenderer = Model.GetComponentInChildren<MeshRenderer>();

        // Prefers the first material of a skinned renderer and falls back to a plain mesh
        // renderer. With neither, m_FaceMaterial becomes null and SetFaceTexture only records the
        // index.
        if (SourceSkinnedMeshRenderer != null)
        {
            SourceMaterial = SourceSkinnedMeshRenderer.materials[0];
        }
        else if (SourceMeshRenderer != null)
        {
            SourceMaterial = SourceMeshRenderer.material;
        }
        else
        {
            m_FaceMaterial = null;
            Debug.Log("not found face");
            return;
        }

        // Each face gets its own copy of m_SourceFaceMaterial. The textures, colours and edge
        // thickness are copied from the model's material, so changing _SecTex here does not affect
        // other faces.
        m_FaceMaterial = Instantiate(m_SourceFaceMaterial) as Material;
        m_FaceMaterial.SetTexture("_MainTex", SourceMaterial.GetTexture("_MainTex"));
        m_FaceMaterial.SetTexture("_FalloffSampler", SourceMaterial.GetTexture("_FalloffSampler"));
        m_FaceMaterial.SetTexture("_RimLightSampler", SourceMaterial.GetTexture("_RimLightSampler"));
        m_FaceMaterial.SetColor("_Color", SourceMaterial.GetColor("_Color"));
        m_FaceMaterial.SetColor("_ShadowColor", SourceMaterial.GetColor("_ShadowColor"));
        m_FaceMaterial.SetFloat("_EdgeThickness", SourceMaterial.GetFloat("_EdgeThickness"));

        if (SourceSkinnedMeshRenderer != null)
        {
            SourceSkinnedMeshRenderer.material = m_FaceMaterial;
        }
        else if (SourceMeshRenderer != null)
        {
            SourceMeshRenderer.material = m_FaceMaterial;
        }

        SetFaceTexture(0);
    }

    public void SetFaceTexture(int Index)
    {
        // Applies only when Index is below the texture count and differs from the current index.
        // For example, with 3 textures, index 2 applies, index 3 is ignored, and repeating the
        // current index does nothing.
        if ((Index + 1 <= m_FaceTexture.Length) && (m_NowFaceIndex != Index))
        {
            m_NowFaceIndex = Index;
            if (m_FaceMaterial != null)
            {
                m_FaceMaterial.SetTexture("_SecTex", m_FaceTexture[Index]);
            }
        }
    }

    /// <summary>
    /// Sets the colour on the body and face part renderers, then on the attached face if there is
    /// one. Reading .material gives each renderer its own material instance. In non-zero editor
    /// versions the face must have children named "CH00F001_BASE" and "emptyhead".
    /// </summary>
    public void ChangeSkinColor(Color color)
	{
        m_targetRenderers[EDITOR_PART.BODY].material.color = color;
        m_targetRenderers[EDITOR_PART.FACE].material.color = color;


        if (m_attachObject.ContainsKey(EDITOR_PART.FACE))
        {
            if ((int)CSEditorManager.s_instance.m_Editor_Version == 0)
            {
                m_attachObject[EDITOR_PART.FACE].GetComponent<Renderer>().material.color = color;
            }
            else
            {
                m_attachObject[EDITOR_PART.FACE].transform.Find("CH00F001_BASE").GetComponent<Renderer>().material.color = color;
                m_attachObject[EDITOR_PART.FACE].transform.Find("emptyhead").GetComponent<Renderer>().material.color = color;
            }
        }
    }

    /// <summary>
    /// Sets a blend-shape weight on the body. The bikini gets the same weight only when it has a
    /// mesh and its current weight differs, which keeps the two meshes in step.
    /// </summary>
    public void ChangeBreastSize(int index, float size)
    {
        m_targetRenderers[EDITOR_PART.BODY].SetBlendShapeWeight(index, size);

        if ((m_targetRenderers[EDITOR_PART.BIKINI] != null)
        	&& (m_targetRenderers[EDITOR_PART.BIKINI].sharedMesh != null)
        	&& (m_targetRenderers[EDITOR_PART.BIKINI].GetBlendShapeWeight(index) != (float)size))
        {
            m_targetRenderers[EDITOR_PART.BIKINI].SetBlendShapeWeight(index, size);
        }
    }
}
