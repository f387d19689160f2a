/*
 * At Start, begins an asynchronous load of the named texture from the configured path, with the
 * mesh renderer's material as its target.
 */
using UnityEngine;

public class CSSetMaterailTexture : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer m_BG;

    [SerializeField]
    private string m_TexturePath;

    [SerializeField]
    private string m_TextureName;

    // Use this for initialization
    void Start()
    {
        CSLoadingTexture.LoadAndInstanceByAsync(m_TextureName, m_TexturePath, true, null, m_BG.material);
    }
}
