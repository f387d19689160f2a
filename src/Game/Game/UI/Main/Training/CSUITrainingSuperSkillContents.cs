/*
 * Lists the purchasable super skills and handles the reply to a skill purchase. BringPanel
 * activates the object, rebuilds the grid of items from the skill table and slides the list in
 * from the right. DropPanel slides it out and deactivates it. It listens for purchase replies only
 * while it is active, through OnEnable and OnDisable. On a successful reply it spends the pending
 * cost stored in WaitBuySkillCost, sets the pending skill and its levelable effects to level 1,
 * and re-initialises the matching item. A hint panel scales in and out for skill details.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;


public class CSUITrainingSuperSkillContents : MonoBehaviour
{
    // ==================== public property ====================
    [SerializeField] GameObject m_trainigItemSkill;

    [SerializeField] Transform m_contents;

    [SerializeField] UIPanel m_listPanel;

    [SerializeField] Vector3 m_basePos;

    [SerializeField] Vector2 m_offset;

    [SerializeField] CSUITrainingSuperSkillHintPanel m_UITrainingSuperSkillHintPanel;

    [SerializeField] UIPanel m_hints;

    [SerializeField] Transform m_HintsContentTransform;

    public static CSUITrainingSuperSkillContents instance { get; private set; }
    // ==================== private property ====================
    private UIScrollView m_scrollView;

    private Vector3 m_orgPos;

    /// <summary>
    /// The success branch of BuySkillResponse reads this cost and WaitBuySkillInfo. Both need to
    /// describe the pending purchase by the time a reply with code 0 arrives.
    /// </summary>
    private int m_WaitBuySkillCost;
    public int WaitBuySkillCost
    {
        get { return m_WaitBuySkillCost; }
        set { m_WaitBuySkillCost = value; }
    }

    private CSDatabase.SkillInfo m_WaitBuySkillInfo;
    public CSDatabase.SkillInfo WaitBuySkillInfo
    {
        get { return m_WaitBuySkillInfo; }
        set { m_WaitBuySkillInfo = value; }
    }

    List<CSUITrainingSuperSkillItem> m_items = new List<CSUITrainingSuperSkillItem>();

    // ==================== private method ====================
    //---------------------------------------------------------------------
    void Awake()
    {
        // Deactivating here also means no purchase listener is registered until BringPanel enables
        // the object.
        instance = this;
        m_orgPos = m_contents.localPosition;
        m_scrollView = m_listPanel.GetComponent<UIScrollView>();
        gameObject.SetActive(false);
    }
    //---------------------------------------------------------------------
    void OnEnable()
    {
        // The subscription is paired with the removal in OnDisable, so a deactivated list ignores
        // purchase replies.
        BuySkillS2C.onRespond += BuySkillResponse;
    }
    //---------------------------------------------------------------------
    void OnDisable()
    {
        BuySkillS2C.onRespond -= BuySkillResponse;
    }
    //---------------------------------------------------------------------
    void OnDestroy()
    {
        m_WaitBuySkillInfo = null;
        if (instance == this)
        {
            instance = null;
        }
    }
    //---------------------------------------------------------------------
    void CreateItems(CSUITrainingMenu.TrainingType trainingType)
    {
        // Items from an earlier build are destroyed before the grid is built again, so opening the
        // panel twice does not duplicate rows.
        foreach (var item in m_items)
        {
            GameObject.Destroy(item.gameObject);
        }
        m_items.Clear();
        Resources.UnloadUnusedAssets();

        int i = 0;
        foreach(var pair in CSDatabase.instance.GetSkillTable())
        {
            // Only skills with type 1 get a row. The other entries in the table are skipped.
            if (pair.Value.m_type != 1)
                continue;

            GameObject obj = (GameObject.Instantiate(m_trainigItemSkill) as GameObject);
            obj.transform.parent = m_listPanel.transform;
            // Rows are laid out in two columns. For i = 0, 1, 2 and 3 the offsets are (0,0),
            // (x,0), (0,y) and (x,y).
            obj.transform.localPosition = m_basePos +
                                          new Vector3((i % 2) * m_offset.x,
                                                      (i / 2) * m_offset.y, 0);
            obj.transform.localScale = Vector3.one;
            obj.name = m_trainigItemSkill.name + i.ToString();
            m_items.Add(obj.GetComponent<CSUITrainingSuperSkillItem>());
            // Indexing by i works because i only advances when an item is added, so it always
            // equals that item's position in m_items.
            m_items[i].Init(pair.Value);
            i++;
        }
        m_scrollView.ResetPosition();

        // During a tutorial, scrolling stays off until the tutorial calls TutorialFinishCallback.
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            CSTutorialManager.Instance.SetTutorialFinishCallback(TutorialFinishCallback);
            m_scrollView.enabled = false;
        }
    }
    // ==================== public method ====================
    //---------------------------------------------------------------------
    public void ShowHints(CSDatabase.SkillInfo skillinfo)
    {
        m_UITrainingSuperSkillHintPanel.Init(skillinfo);
        m_UITrainingSuperSkillHintPanel.gameObject.SetActive(true);
        // The hint starts at 1% size and grows to full size with a back ease. Any tween still
        // running on the hint is killed first, so the two cannot fight.
        m_HintsContentTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        HOTween.Kill(m_HintsContentTransform);
        HOTween.To(m_HintsContentTransform, 0.5f, new TweenParms()
                                .Prop("localScale", Vector3.one, false)
                                .Ease(EaseType.EaseOutBack)
                                .AutoKill(true));
    }
    //---------------------------------------------------------------------
    public void HideHints()
    {
        HOTween.Kill(m_HintsContentTransform);
        // Shrinks back to 1% size and deactivates the hint panel only when the tween finishes, so
        // it stays visible while it shrinks.
        HOTween.To(m_HintsContentTransform, 0.5f, new TweenParms()
                                .Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f), false)
                                .Ease(EaseType.EaseInBack)
                                .OnComplete(delegate()
                                 {
                                     m_UITrainingSuperSkillHintPanel.gameObject.SetActive(false);
                                 })
                                .AutoKill(true));
    }
    //---------------------------------------------------------------------
    // refresh skill point
    public void RefreshSkillPoint()
    {
    }
    //---------------------------------------------------------------------
    // called by parent
    public void BringPanel( CSUITrainingMenu.TrainingType trainingType )
    {
        gameObject.SetActive(true);
        RefreshSkillPoint();
        CreateItems(trainingType);

        // The list starts 650 units to the right of its resting position and slides in over 0.3
        // seconds.
        m_contents.localPosition = new Vector3(m_orgPos.x + 650f, m_orgPos.y, m_orgPos.z);

        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.3f, new TweenParms()
            .Prop("localPosition", m_orgPos, false)
            .Ease(EaseType.Linear)
            .OnComplete(delegate()
            {
                // Once the slide ends, the scroll view is nudged by one unit up and the tutorial
                // is resumed.
                m_scrollView.MoveRelative(Vector3.up);
                CSTutorialManager.Instance.DoTutorial(null);
            })
            .AutoKill(true));
    }
    //---------------------------------------------------------------------
    private void TutorialFinishCallback( )
    {
        m_scrollView.enabled = true;
    }
    //---------------------------------------------------------------------
    //called by parent
    public void DropPanel()
    {
        // Deactivating when the slide-out ends also unsubscribes from purchase replies, through
        // OnDisable.
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.3f, new TweenParms()
            .Prop("localPosition", new Vector3(m_orgPos.x + 650f, m_orgPos.y, m_orgPos.z), false)
            .Ease(EaseType.Linear)
            .OnComplete(delegate()
            {
                gameObject.SetActive(false);
            })
            .AutoKill(true));
    }
    //---------------------------------------------------------------------
    public void OnHintsClick()
    {
        HideHints();
    }
    //---------------------------------------------------------------------
    private void BuySkillResponse(int error)
    {
        // The wait indicator is hidden, the tutorial moves forward and scrolling is turned back on
        // for every reply, successful or not.
        CSMessageWaitServer.s_instance.SetVisible(false);

		CSTutorialManager.Instance.Click( float.MaxValue );
        CSTutorialManager.Instance.DoTutorial(null);

        m_scrollView.enabled = true;
        // Order of case labels does not matter in a C# switch. The default case catches every code
        // other than 0 and the four listed ones.
        switch (error)
        {
            case 1002:	// 金錢不足
            case 1003:	// 遊戲幣不足
            case 1015:	// 技能開啟等級不足
            case 1019:	// 此技能沒有任何強化可以讓你使用    
                // Each known error code maps to a localization key, such as "BuySkill_1002".
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuySkill_" + error.ToString()), 3);
                break;

            default:	// 統稱錯誤
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error.ToString() + "]", 3);
                break;

            case 0:
                if (CSTutorialManager.Instance != null)
                {
                    CSTutorialManager.Instance.TutorialEndOther(TutorialType.TrainSkill);
                }

                //互動數值
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.LearnSkill , 1, CSRoleInteractiveLoc.Null );

                // The cost is deducted locally, shown as a negative coin jump, and then zeroed.
                CSDataCenter.m_PKHallRoad.Coin_General -= m_WaitBuySkillCost;

                CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_WaitBuySkillCost);

                m_WaitBuySkillCost = 0;
                m_WaitBuySkillInfo.skilllv = 1;

                // Every effect listed as levelable for the bought skill that the database can find
                // is set to level 1. Effects it cannot find are skipped.
                for (int i = 0; i < m_WaitBuySkillInfo.m_CanLevelUpSkillEffects.Count; i++)
                {
                    CSDatabase.SkillEffect SkillEffect = CSDatabase.instance.GetCanLevelUpAttribute(m_WaitBuySkillInfo.m_id,
                        m_WaitBuySkillInfo.m_CanLevelUpSkillEffects[i]);
                    if (SkillEffect != null)
                    {
                        SkillEffect.Lv = 1;
                    }
                }

                // Only the first item whose skill id matches is re-initialised, so it now shows
                // level 1 and the next price.
                for( int i = 0; i < m_items.Count; i++ ) {
                    if (m_items[i].skillInfo != null && m_items[i].skillInfo.m_id.Equals(m_WaitBuySkillInfo.m_id))
                    {
                        m_items[i].Init(m_WaitBuySkillInfo);
                        break;
                    }
                }
                break;
        }
    }
}
