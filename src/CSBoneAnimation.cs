/*
 * Spawns a copy of a bone-animation prefab under this object in Start, keeps it hidden, and
 * PlayTakeTurn later shows it and plays all of its clips back to back. m_IsInitFinish makes
 * PlayTakeTurn do nothing until Start has run.
 */
using UnityEngine;
using SmoothMoves;

public class CSBoneAnimation : MonoBehaviour
{
    [SerializeField]
    private BoneAnimation m_boneAnimPrefab;

    private BoneAnimation m_boneAnimClone;
    private int m_boneAnimCount;

    public bool m_IsInitFinish = false;
    void Awake()
    {
    }
    void Start()
    {
        GameObject boneAnimPrefab = Instantiate(m_boneAnimPrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;

        if (boneAnimPrefab != null)
        {
            //室內索引設定
            boneAnimPrefab.transform.parent = transform;
            // Reparenting keeps the world pose, so local position and scale are reset to sit
            // exactly on this object.
            boneAnimPrefab.transform.localPosition = Vector3.zero;
            boneAnimPrefab.transform.localScale = Vector3.one;

            if (boneAnimPrefab.GetComponent<BoneAnimation>() != null)
            {
                m_boneAnimClone = boneAnimPrefab.GetComponent<BoneAnimation>();
                m_boneAnimCount = m_boneAnimClone.GetClipCount();
            }
            //關掉
            if (m_boneAnimClone != null)
                m_boneAnimClone.gameObject.SetActive(false);
        }

        m_IsInitFinish = true;
    }
    public void PlayTakeTurn()
    {
        if (m_IsInitFinish)
        {
            if (m_boneAnimClone != null && m_boneAnimClone.gameObject != null)
            {
                m_boneAnimClone.gameObject.SetActive(true);

                m_boneAnimClone.Play(0);
                // Clip 0 starts at once and clips 1 to count-1 are queued in index order; with 3
                // clips, 0 plays, then 1, then 2.
                for (int i = 1; i < m_boneAnimCount; i++)
                {
                    m_boneAnimClone.PlayQueued(i);
                }
            }
        }
    }
}
