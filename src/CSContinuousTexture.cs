using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the objects one at a time in a repeating cycle by setting child sprite alpha and starting
/// or stopping each object's soft effect.
/// </summary>
public class CSContinuousTexture : MonoBehaviour
{
    public GameObject[] m_GameObjectData;   //所有的物件
    public float m_DelayTime;               //開始動作前的延遲時間
    public float m_Frequency = 0.1f;        //兩者之間的播放頻率
    public float m_Period;                  //每輪的時間間距

    /// <summary>
    /// Starts at -1 so the first Show increments it to index 0.
    /// </summary>
    private int m_Index = -1;
    private GameObject m_NowGameObject;

    /// <summary>
    /// Used only to tell whether any object has a soft effect; set to null when none does.
    /// </summary>
    private ArrayList m_SoftEffect = new ArrayList();
    private CSSoftEffect m_NowSoftEffect;

    public void Start()
    {
        //把所有的SoftEffect Component找出來
        foreach (GameObject wrapper in m_GameObjectData)
        {
            CSSoftEffect softEffect = wrapper.gameObject.GetComponent<CSSoftEffect>();
            if (softEffect != null)
                m_SoftEffect.Add(softEffect);

            //把'圖片'另一種看不見的方式記下來,alpha值較保險 ParticleSystem會去讀取
            foreach (UISprite sprite in wrapper.gameObject.GetComponentsInChildren<UISprite>())
            {
                sprite.alpha = 0.0f;
            }
        }
        if (m_SoftEffect.Count == 0)
        {
            m_SoftEffect = null;
        }

        // Every sprite is hidden above, so nothing shows until the first Show after m_DelayTime
        // seconds.
        Invoke("Show", m_DelayTime);
    }

    //顯示目前這個物件
    private void Show()
    {
        //先把前一個關掉
        if (m_NowGameObject != null)
        {
            foreach (UISprite sprite in m_NowGameObject.gameObject.GetComponentsInChildren<UISprite>())
            {
                sprite.alpha = 0.0f;
            }
            if (m_NowSoftEffect != null)
            {
                m_NowSoftEffect.SoftStop();
            }
        }

        //把目前這個打開
        m_Index++;
        // Wraps from the last object back to the first, so the cycle repeats.
        if (m_Index >= m_GameObjectData.Length)
        {
            m_Index = 0;
        }

        m_NowGameObject = m_GameObjectData[m_Index];
        foreach (UISprite sprite in m_NowGameObject.gameObject.GetComponentsInChildren<UISprite>())
        {
            sprite.alpha = 1.0f;
        }

        if (m_SoftEffect != null)
        {
            // Skipped when Start found no soft effect on any object.
            m_NowSoftEffect = m_NowGameObject.gameObject.GetComponent<CSSoftEffect>();
            if (m_NowSoftEffect != null)
                m_NowSoftEffect.SoftStart();
        }

        //是否還要下次換圖
        if (m_Index < m_GameObjectData.Length - 1)
        {
            // With three objects, indices 0 and 1 wait m_Frequency before the next, and index 2
            // waits m_Period before wrapping to 0.
            Invoke("Show", m_Frequency);
        }
        else
        {
            Invoke("Show", m_Period);
        }
    }

    //重新執行
    public void RunAgain()
    {
        // Cancels the pending Show so two schedules do not run together.
        CancelInvoke();

        m_Index = -1;
        // The next Show still hides the object currently shown, because m_NowGameObject is kept.
        Invoke("Show", m_Frequency);
    }
}
