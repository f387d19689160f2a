/*
 * Feeds a UITexture's shader with colour and focus settings. Start takes the UITexture on this
 * object, shows whatever render texture is held at that moment and re-resolves the material's
 * shader by its own name. Each FixedUpdate then copies hue, saturation, value, amount and center
 * into the draw call's dynamic material. SetTarget only stores the render texture, so a texture
 * given after Start is not shown by this code.
 */
using UnityEngine;

public class CSFilterScript : MonoBehaviour
{
    public float m_Hue;
    public float m_Saturation;
    public float m_Value;

    public Vector2 m_Center = new Vector2(0.5f, 0.5f); // 濾鏡中心點
    public float m_Amount; // 濾鏡範圍

    protected UITexture m_Texture;
    private Camera m_NowCamera;
    private GameObject m_Target;
    private float m_AccAmount;

    private RenderTexture m_RenderTexture;

    /// <summary>
    /// 色相
    /// </summary>
    public float Hue
    {
        get { return m_Hue; }
        set { m_Hue = value; }
    }

    /// <summary>
    /// 飽和度
    /// </summary>
    public float Saturation
    {
        get { return m_Saturation; }
        set { m_Saturation = value; }
    }

    /// <summary>
    /// 強度
    /// </summary>
    public float Value
    {
        get { return m_Value; }
        set { m_Value = value; }
    }

    /// <summary>
    /// 景深
    /// </summary>
    public float Amount
    {
        get { return m_Amount; }
        set { m_Amount = value; }
    }

    void Start()
    {
        m_Texture = GetComponent<UITexture>();
        m_Texture.mainTexture = m_RenderTexture;
        m_Texture.hideFlags = HideFlags.DontSave;

        if (m_Texture == null)
        {
            Debug.Log("Not found texture");
            return;
        }

        Shader shader = Shader.Find(m_Texture.material.shader.name);
        if (shader != null)
        {
            m_Texture.material.shader = shader;
        }
        else
        {
            Debug.Log("Not found shader Childhood/CSFilterBlur");
            return;
        }
    }

    void FixedUpdate()
    {
        // Until the UITexture has a draw call there is no dynamic material to write to, so the
        // update is skipped for that step.
        if (m_Texture == null || m_Texture.drawCall == null) return;

        // Inspector values are rescaled for the shader: hue is divided by 360, and saturation and
        // value by 100. For example, hue 180 and saturation 50 become 0.5 and 0.5.
        m_Texture.drawCall.dynamicMaterial.SetFloat("_hue", m_Hue / 360);
        m_Texture.drawCall.dynamicMaterial.SetFloat("_saturation", m_Saturation * 0.01f);
        m_Texture.drawCall.dynamicMaterial.SetFloat("_value", m_Value * 0.01f);

        m_Texture.drawCall.dynamicMaterial.SetFloat("_amount", m_Amount);
        m_Texture.drawCall.dynamicMaterial.SetVector("_center", m_Center);
    }

    public void SetTarget(Camera NowCamera, GameObject Target, RenderTexture texture)
    {
        m_AccAmount = 0f;

        m_NowCamera = NowCamera;
        m_Target = Target;

        m_RenderTexture = texture;
    }
}
