using UnityEngine;

// The camera flashes of the fight (KO, win): plays Count of its CS_FX_Flash children that are not playing, each Times times.
public class CS_FX_FlashManagement : MonoBehaviour
{
    public Vector3 m_OffsetPos;
    public float m_DelayTime;

    CS_FX_Flash[] m_Flash;

    void Awake()
    {
        m_Flash = gameObject.GetComponentsInChildren<CS_FX_Flash>(true);
    }

    public void Play(int Count, int Times)
    {
        int played = 0;
        foreach (CS_FX_Flash flash in m_Flash)
        {
            if (played >= Count)
            {
                break;
            }
            if (flash.IsPlay())
            {
                continue;
            }
            flash.Play(m_OffsetPos, m_DelayTime, Times);
            played++;
        }
    }
}
