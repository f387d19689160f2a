/*
 * Draws one component slot in one of three looks: an item placed in it (white icon in its quality
 * frame), an empty slot (frame from the required quality plus an empty-slot text), or, for
 * accessory slots, the required accessory as a black silhouette with an owned note or fragment
 * progress. InitAcc and RefreshInfo choose among these using the accessory requirement picked by
 * the slot index. UpdateNull falls back to Init with the quality requirements stored by
 * SetQualityRequire. InitForTempInsert previews an item at half opacity, and PlayInsertAnimation
 * chains into FadeOutFrame to play the insert effect.
 */
using UnityEngine;

public class CSUIComponentSlot : MonoBehaviour
{
    [SerializeField]
    private UISprite m_frame;

    [SerializeField]
    private UISprite m_border;

    [SerializeField]
    private UISprite m_icon;

    [SerializeField]
    private UISprite m_BG;

    [SerializeField]
    private UISprite m_InsertAnimationFrame;

    [SerializeField]
    private GameObject m_EmptySlotText;

    public GameObject m_Selected;
    public UISprite m_Sprite;
    public GameObject m_CanAddIcon;
    public UILabel m_OwnText;


    public string AccessoryRequire
    {
        get { return m_AccessoryRequire; }
    }
    
    /// <summary>
    /// Id of the accessory this slot asks for; empty means the slot has no accessory requirement,
    /// which decides the branch taken in RefreshInfo.
    /// </summary>
    protected string m_AccessoryRequire = string.Empty;
    private string m_itemid = string.Empty;

    /// <summary>
    /// Quality used for the frame of an empty slot; stays 1 unless Init is given a quality array.
    /// </summary>
    public int m_QualityRequire = 1;

    public int m_index;
    /// <summary>
    /// Stored by SetQualityRequire and passed to Init only through UpdateNull.
    /// </summary>
    private int[] m_QualityRequiesData;
    /// <summary>
    /// Insert effect spawned by FadeOutFrame; destroyed when the fade ends or when the slot is
    /// destroyed.
    /// </summary>
    private GameObject m_Effect;

    public CSDatabase.ItemInfo itemInfo
    {
        get { return m_itemInfo; }
    }
    private CSDatabase.ItemInfo m_itemInfo;

    void Awake()
    {
        if (m_InsertAnimationFrame != null)
        {
            m_InsertAnimationFrame.gameObject.SetActive(false);
        }
        m_Selected.SetActive(false);
        m_CanAddIcon.SetActive(false);
    }

    void OnDestroy()
    {
        m_itemInfo = null;
        if (m_Effect != null)
        {
            Destroy(m_Effect);
            m_Effect = null;
        }
    }

    private void Init(int index, string itemId, int[] qualityrequires)
    {
        // Reads qualityrequires[index], so the array needs more than index entries; a null array
        // keeps the current m_QualityRequire. Init also clears the owned text and add icon, which
        // is how the UpdateNull fallbacks reset them.
        m_itemid = itemId;
        m_OwnText.text = string.Empty;
        m_CanAddIcon.SetActive(false);
        m_index = index;

        if (qualityrequires != null)
        {
            m_QualityRequire = qualityrequires[m_index];
        }

        if (string.IsNullOrEmpty(itemId))
        {
            // Example: a required quality of 3 gives GetFrameName(3) as the empty frame.
            m_border.spriteName = CSDatabase.instance.GetFrameName(m_QualityRequire);

            m_icon.spriteName = string.Empty;
            m_icon.gameObject.SetActive(false);

            m_itemInfo = null;

            m_EmptySlotText.SetActive(true);
        }
        else
        {
            m_itemInfo = CSDatabase.instance.GetItemInfoById(itemId);

            m_border.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);

            CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_itemInfo.m_icon);
            m_icon.color = Color.white;
            m_icon.gameObject.SetActive(true);

            m_EmptySlotText.SetActive(false);
        }

        m_Selected.SetActive(false);

    }

    //读取配件归属信息，如果自己没有这个配件的话，告诉玩家可以拼凑。如果有碎片，告诉玩家拼凑进度
    public void InitAcc(int index, string itemId, string[] accessoryrequires)
    {
        // Stores the slot index and takes accessoryrequires[index] as the required accessory, or
        // empty when no array is given.
        m_itemid = itemId;
        m_index = index;
        if (accessoryrequires != null)
        {
            m_AccessoryRequire = accessoryrequires[m_index];
        }
        else
        {
            m_AccessoryRequire = string.Empty;
        }

        if (string.IsNullOrEmpty(itemId))
        {
            // With nothing inserted, the look depends on the required accessory; an unknown
            // requirement falls back to the plain empty slot.
            CSDatabase.ItemInfo require = CSDatabase.instance.GetItemInfoById(m_AccessoryRequire);
            if (require == null)
            {
                UpdateNull();
                m_EmptySlotText.SetActive(true);
                return;
            }
            else
            {
                //如果配件不为零，灰色显示
                if (require.Amount >= 1)
                {
                    // Owned at least once but not inserted: a black silhouette with a green owned
                    // note and no add icon.
                    m_border.spriteName = CSDatabase.instance.GetFrameName(require.Quality);

                    CSCommonFunctionScript.SetSpriteIconAuto(m_icon, require.m_icon);
                    m_icon.color = Color.black;
                    m_icon.gameObject.SetActive(true);

                    m_itemInfo = null;

                    m_CanAddIcon.SetActive(false);
                    m_OwnText.color = Color.green;
                    m_OwnText.text = Localization.Get("AlreadyOwn");
                    m_EmptySlotText.SetActive(false);
                    return;
                }
                else//如果配件不存在，灰色显示并提示是否能跳转拼凑
                {
                    // Not owned: progress comes from the fragment it combines from, and with no
                    // such fragment the plain empty look is used.
                    CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(require.m_CombineFrom);
                    if (fragment == null)
                    {
                        UpdateNull();
                        return;
                    }

                    // Compares owned fragments with the first combine condition, e.g. 10 of 10
                    // shows the add icon and the can-combine text in green, while 7 of 10 shows
                    // "7/10" in yellow.
                    if (fragment.Amount >= fragment.m_condition[0])
                    {
                        m_CanAddIcon.SetActive(true);
                        m_OwnText.color = Color.green;
                        m_OwnText.text = Localization.Get("CanCombine");
                    }
                    else
                    {
                        m_CanAddIcon.SetActive(false);
                        m_OwnText.color = Color.yellow;
                        m_OwnText.text = fragment.Amount.ToString() + "/" + fragment.m_condition[0].ToString();
                    }

                    m_border.spriteName = CSDatabase.instance.GetFrameName(require.Quality);

                    CSCommonFunctionScript.SetSpriteIconAuto(m_icon, require.m_icon);
                    m_icon.color = Color.black;
                    m_icon.gameObject.SetActive(true);

                    // m_itemInfo stays null for silhouettes, so RefreshInfo treats the slot as not
                    // filled.
                    m_itemInfo = null;
                    m_EmptySlotText.SetActive(false);
                }
            }
        }
        else
        {
            m_itemInfo = CSDatabase.instance.GetItemInfoById(itemId);
            if (m_itemInfo == null)
            {
                // The id is cleared before UpdateNull so Init takes its empty branch instead of
                // looking the unknown id up again.
                m_itemid = string.Empty;
                UpdateNull();
                m_EmptySlotText.SetActive(true);
                return;
            }
            else
            {
                m_border.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);

                CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_itemInfo.m_icon);
                m_icon.color = Color.white;
                m_icon.gameObject.SetActive(true);

                m_EmptySlotText.SetActive(false);

                m_OwnText.text = string.Empty;
                m_CanAddIcon.SetActive(false);
            }
        }

        // Reached by the filled and fragment paths; the early returns skip it, though the
        // UpdateNull paths hide the selection through Init.
        m_Selected.SetActive(false);
    }

    public void SetQualityRequire(int[] qualityrequires)
    {
        m_QualityRequiesData = qualityrequires;
    }

    //插入配件时 假装物体已经插入
    public void InitForTempInsert(string itemId)
    {
        // Preview only: a non-empty id shows the item at half alpha without setting m_itemInfo,
        // and an empty id restores the empty look from m_QualityRequire.
        if (!string.IsNullOrEmpty(itemId))
        {
            CSDatabase.ItemInfo info = CSDatabase.instance.GetItemInfoById(itemId);
            m_border.spriteName = CSDatabase.instance.GetFrameName(info.Quality);

            m_icon.spriteName = info.m_icon;
            m_icon.color = new Color(1, 1, 1, 0.5f);
            m_icon.gameObject.SetActive(true);

            m_EmptySlotText.SetActive(false);
        }
        else
        {
            m_border.spriteName = CSDatabase.instance.GetFrameName(m_QualityRequire);
     
            m_icon.spriteName = string.Empty;
            m_icon.gameObject.SetActive(false);

            m_itemInfo = null;

            m_EmptySlotText.SetActive(true);
        }
    }

    private void UpdateNull()
    {
        // Sets a quality 1 frame and clears the icon, then Init redraws the slot with the stored
        // id and quality data, which for an empty id gives the empty-slot look.
        m_border.spriteName = CSDatabase.instance.GetFrameName(1);

        m_icon.spriteName = string.Empty;
        m_icon.gameObject.SetActive(false);

        m_itemInfo = null;

        Init(m_index, m_itemid, m_QualityRequiesData);

    }

    public void RefreshInfo()
    {
        // Without an accessory requirement, the item is looked up again by id so a changed quality
        // or icon is redrawn.
        if (string.IsNullOrEmpty(m_AccessoryRequire))
        {
            if (m_itemInfo != null && !string.IsNullOrEmpty(m_itemInfo.m_id))
            {
                m_itemInfo = CSDatabase.instance.GetItemInfoById(m_itemInfo.m_id);

                m_border.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);

                CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_itemInfo.m_icon);
                m_icon.color = Color.white;
                m_icon.gameObject.SetActive(true);

                m_EmptySlotText.SetActive(false);
            }
            else
            {
                m_border.spriteName = CSDatabase.instance.GetFrameName(m_QualityRequire);

                m_icon.spriteName = string.Empty;
                m_icon.gameObject.SetActive(false);

                m_itemInfo = null;

                m_EmptySlotText.SetActive(true);
            }
        }
        else //饰品
        {
            // Accessory slot: a filled slot is redrawn from the stored info without a new lookup;
            // otherwise the same silhouette rules as in InitAcc apply.
            if (m_itemInfo != null && !string.IsNullOrEmpty(m_itemInfo.m_id))
            {
                m_border.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);

                CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_itemInfo.m_icon);
                m_icon.color = Color.white;
                m_icon.gameObject.SetActive(true);

                m_EmptySlotText.SetActive(false);

                m_OwnText.text = string.Empty;
                m_CanAddIcon.SetActive(false);
            }
            else
            {
                CSDatabase.ItemInfo require = CSDatabase.instance.GetItemInfoById(m_AccessoryRequire);
                if (require == null)
                {
                    UpdateNull();

                    m_EmptySlotText.SetActive(true);
                }
                else
                {
                    //如果配件不为零，灰色显示
                    if (require.Amount >= 1)
                    {
                        m_border.spriteName = CSDatabase.instance.GetFrameName(require.Quality);

                        CSCommonFunctionScript.SetSpriteIconAuto(m_icon, require.m_icon);
                        m_icon.color = Color.black;
                        m_icon.gameObject.SetActive(true);

                        m_itemInfo = null;

                        m_CanAddIcon.SetActive(false);
                        m_OwnText.color = Color.green;
                        m_OwnText.text = Localization.Get("AlreadyOwn");

                        m_EmptySlotText.SetActive(false);
                    }
                    else//如果配件不存在，灰色显示并提示是否能跳转拼凑
                    {
                        CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(require.m_CombineFrom);
                        if (fragment == null)
                        {
                            UpdateNull();
                            return;
                        }
                      
                        // Unlike InitAcc, this branch sets only the text and its colour and leaves
                        // m_CanAddIcon as it was.
                        if (fragment.Amount >= fragment.m_condition[0])
                        {
                            m_OwnText.color = Color.green;
                            m_OwnText.text = Localization.Get("CanCombine");
                        }
                        else
                        {
                            m_OwnText.color = Color.yellow;
                            m_OwnText.text = fragment.Amount.ToString() + "/" + fragment.m_condition[0].ToString();
                        }

                        m_border.spriteName = CSDatabase.instance.GetFrameName(require.Quality);

                        CSCommonFunctionScript.SetSpriteIconAuto(m_icon, require.m_icon);
                        m_icon.color = Color.black;
                        m_icon.gameObject.SetActive(true);

                        m_itemInfo = null;

                        m_EmptySlotText.SetActive(false);
                    }
                }
            }
        }
    }

    public void PlayInsertAnimation()
    {
        // The sprite's depth goes up by 5 for the animation and is lowered again in FadeOutFrame's
        // final callback, so the two must stay paired.
        m_Sprite.depth += 5;
        float delay = 0.15f;
        m_InsertAnimationFrame.gameObject.SetActive(true);
        m_InsertAnimationFrame.alpha = 1;
        // The frame starts at double size and shrinks to 1 over 0.15 seconds with EaseInBack while
        // the icon fades from 0.2 to full alpha; the icon tween's completion starts FadeOutFrame.
        m_InsertAnimationFrame.transform.localScale = Vector3.one * 2;
        Holoville.HOTween.HOTween.To(m_InsertAnimationFrame.transform, delay, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one)
            .Ease(Holoville.HOTween.EaseType.EaseInBack).AutoKill(true));

        m_icon.alpha = 0.2f;
        Holoville.HOTween.HOTween.To(m_icon, delay, new Holoville.HOTween.TweenParms().Prop("alpha", 1)
            .Ease(Holoville.HOTween.EaseType.EaseInBack).AutoKill(true).OnComplete(FadeOutFrame));
    }

    private void FadeOutFrame()
    {
        // The effect prefab loads asynchronously; when it arrives it is parented to the slot,
        // rotated, centred and, if it has a RenderQueueModifier, ordered against the border.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FX_Accessory_Insert", "Prefab/Effect", true, (go) =>
        {
            go.transform.parent = transform;
            go.transform.Rotate(-90, 90, 0);
            go.transform.localPosition = Vector3.zero;
            RenderQueueModifier mod = go.GetComponent<RenderQueueModifier>();
            if (mod != null)
            {
                mod.m_target = m_border;
            }

            m_Effect = go;
        });

        float delay = 0.2f;
        // After a 0.1 second delay the frame grows to 1.05 and fades to zero alpha over 0.2
        // seconds.
        Holoville.HOTween.HOTween.To(m_InsertAnimationFrame.transform, delay, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one * 1.05f)
            .Ease(Holoville.HOTween.EaseType.Linear).AutoKill(true).Delay(0.1f));

        Holoville.HOTween.HOTween.To(m_InsertAnimationFrame, delay, new Holoville.HOTween.TweenParms().Prop("alpha", 0)
            .Ease(Holoville.HOTween.EaseType.Linear).AutoKill(true).Delay(0.1f)
            .OnComplete(() => {
            // When the fade ends, the frame is hidden, the server-wait indicator is turned off,
            // the effect is destroyed and the depth raised in PlayInsertAnimation is restored.
            m_InsertAnimationFrame.gameObject.SetActive(false);
            CSMessageWaitServer.s_instance.SetVisible(false);

            if (m_Effect != null)
            {
                Destroy(m_Effect);
                m_Effect = null;
            }

            m_Sprite.depth -= 5;
            }));
    }
}
