/*
 * Runs the boxing hall's row of function buttons. Each click handler selects its function through
 * SetCurrentFunction, which disables the chosen button, re-enables the previous one, and reports
 * whether the selection changed, so the matching panel opens only on a real change. The SetOn
 * methods update the same button state without opening anything. BringPanel and DropPanel slide
 * the shared m_contents transform vertically, and BringPanel's tween completion hands control to
 * the tutorial manager. Show runs the wait-tutorial check and registers the equipment and training
 * buttons with the prompt manager.
 */
using UnityEngine;

public class CSUIBoxingHallMenu : MonoBehaviour
{
    /// <summary>
    /// Values are cast to int to index m_functionButtons, so their order must match the array:
    /// Character 0, Equipment 1, Training 2, Logistics 3, Item 4, Debris 5.
    /// </summary>
    public enum FunctionIndex
    {
        None = -1,
        Character,
        Equipment,
        Training,
        Logistics,
        Item,
        Debris,
    }

    /// <summary>
    /// Starts at None so the first selection has no previous button to re-enable.
    /// </summary>
    private FunctionIndex m_currentIndex = FunctionIndex.None;

    public Transform m_contents;
    public UIButton[] m_functionButtons;
    /// <summary>
    /// Cached in Awake so BringPanel always animates back to the original layout position, not to
    /// wherever the contents currently sit.
    /// </summary>
    private Vector3 m_contentsHomePos;

    public static CSUIBoxingHallMenu instance
    {
        get;
        private set;
    }

    void Awake()
    {
        instance = this;
        m_contentsHomePos = m_contents.localPosition;
    }

    public void Show(bool showTutorial)
    {
        ShowWaitTutorial(showTutorial);

        // Button 1 is the Equipment button, checked here against all six equipment prompt targets.
        CSPromptManager.s_CheckTargetType(m_functionButtons[1].transform, CSPromptManager.TargetType.Hallroad_Equip_Hair);
        CSPromptManager.s_CheckTargetType(m_functionButtons[1].transform, CSPromptManager.TargetType.Hallroad_Equip_Bikini);
        CSPromptManager.s_CheckTargetType(m_functionButtons[1].transform, CSPromptManager.TargetType.Hallroad_Equip_Glove);
        CSPromptManager.s_CheckTargetType(m_functionButtons[1].transform, CSPromptManager.TargetType.Hallroad_Equip_Shoes);
        CSPromptManager.s_CheckTargetType(m_functionButtons[1].transform, CSPromptManager.TargetType.Hallroad_Equip_Decorative);
        CSPromptManager.s_CheckTargetType(m_functionButtons[1].transform ,CSPromptManager.TargetType.Hallroad_Equip_Waist);

        // Button 2 is the Training button.
        CSPromptManager.s_CheckTargetType(m_functionButtons[2].transform, CSPromptManager.TargetType.Hallroad_Training);
    }
    void OnDestroy()
    {
        // Cleared only when it still points here, so a newer menu that already replaced the static
        // reference keeps it.
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Returns false when the index is already selected, and callers then skip reopening the panel.
    /// Example: Training current and Item chosen gives button 2 enabled, button 4 disabled, true
    /// returned.
    /// </summary>
    private bool SetCurrentFunction(FunctionIndex index)
    {
        if (m_currentIndex == index)
        {
            return false;
        }

        if (m_currentIndex != FunctionIndex.None)
        {
            m_functionButtons[(int)m_currentIndex].isEnabled = true;
        }

        m_currentIndex = index;
        m_functionButtons[(int)index].isEnabled = false;

        return true;
    }

    /// <summary>
    /// Snaps the contents 160 units below home and tweens them back up over 0.3 seconds. Because
    /// the start is derived from home, repeated calls give the same motion; with home y = 0 it runs
    /// from -160 to 0.
    /// </summary>
    public void BringPanel()
    {
        Vector3 targetPosition = m_contentsHomePos;

        m_contents.localPosition = new Vector3
            (
                targetPosition.x,
                targetPosition.y - 160f,
                targetPosition.z
            );

        Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
            .Prop("localPosition", targetPosition)
            .Ease(Holoville.HOTween.EaseType.Linear)
            .AutoKill(true)
            .OnComplete(()=>{
                CSTutorialManager.Instance.DoTutorial();
            }));
    }

    /// <summary>
    /// Moves 160 units down from the current position, not from home, so a second call before
    /// BringPanel lowers the contents further.
    /// </summary>
    public void DropPanel()
    {
        Vector3 position = m_contents.localPosition;

        Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
            .Prop("localPosition", new Vector3
                (
                    position.x,
                    position.y - 160f,
                    position.z
                ))
            .Ease(Holoville.HOTween.EaseType.Linear)
            .AutoKill(true));
    }

    /// <summary>
    /// Selection-only setters exist for Character, Training, Item and Debris; Equipment and
    /// Logistics have none.
    /// </summary>
    public void SetOnCharacter()
    {
        SetCurrentFunction(FunctionIndex.Character);
    }

    public void SetOnTraining()
    {
        SetCurrentFunction(FunctionIndex.Training);
    }

    public void SetOnItem()
    {
        SetCurrentFunction(FunctionIndex.Item);
    }

    public void SetOnDebris()
    {
        SetCurrentFunction(FunctionIndex.Debris);
    }

    /// <summary> 开启角色面板 </summary>
    public void OnCharacterClick()
    {
        if (SetCurrentFunction(FunctionIndex.Character))
        {
            CSUICharacterPanel.OpenPanel();
        }
    }

    /// <summary> 开启装备面板 </summary>
    public void OnEquipmentClick()
    {
        if (SetCurrentFunction(FunctionIndex.Equipment))
        {
            CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.None);
        }
    }

    /// <summary> 开启练习面板 </summary>
    public void OnTrainingClick()
    {
        if (SetCurrentFunction(FunctionIndex.Training))
        {
            CSUITrainingPanel.OpenPanel();
        }
    }

    /// <summary>开启后勤面板 </summary>
    public void OnLogisticsClick()
    {
        if (SetCurrentFunction(FunctionIndex.Logistics))
        {
            CSUILogisticsPanel.OpenPanel();
        }
    }

    /// <summary> 开启道具面板 </summary>
    public void OnItemClick()
    {
        if (SetCurrentFunction(FunctionIndex.Item))
        {
            CSUIItemPanel.OpenPanel();
        }
    }

    public void OnDebrisCombineClick()
    {
        if (SetCurrentFunction(FunctionIndex.Debris))
        {
            CSUIDebrisPanel.OpenPanel();
        }
    }

    /// <summary>
    /// Shows the equipment star-up tutorial only after every gate passes in order; any failing gate
    /// returns silently.
    /// </summary>
    private void ShowWaitTutorial(bool showTutorial)
    {
        if (CSTutorialManager.Instance.IsInTutorial()) { return; }
        if (!showTutorial) { return; }

        // While tutorial 3 is unfinished, the gate continues only when the TrainBaseAttribute lock
        // result is true.
        if (CSTutorialManager.Instance.CheckIsFinish(3) == false)
        {
            if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainBaseAttribute) == false)
            {
                return;
            }
        }

        // While tutorial 4 is unfinished, the gate continues only when the TrainSkill lock result
        // is true.
        if (CSTutorialManager.Instance.CheckIsFinish(4) == false)
        {
            if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill) == false)
            {
                return;
            }
        }

        if (CSTutorialManager.Instance.CheckIsFinish(7))
        {
            return;
        }

        if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.EquipStarUp))
        {
            return;
        }

        if (CSTutorialManager.Instance.CheckIsFinish(10) == false)
        {
            return;
        }

        bool hasWaitTutorial = false;

        // Scans owned gloves, using each glove's m_lv as an index into its fragment info's
        // m_condition.
        foreach (var kvp in CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Gloves))
        {
            if(kvp.Value.m_currentOwn)
            {
                CSDatabase.FragmentInfo info = CSDatabase.instance.GetFragmentInfoById(kvp.Value.m_CombineFrom);
                // The bounds check keeps m_lv inside m_condition, and a zero condition is skipped.
                // Example: m_condition {5, 10, 0}, m_lv 1 and Amount 12 gives 12 >= 10, which
                // triggers; m_lv 2 hits 0 and is skipped.
                if (info != null && kvp.Value.m_lv >= 0 && kvp.Value.m_lv < info.m_condition.Length && info.m_condition[kvp.Value.m_lv] != 0 && info.Amount >= info.m_condition[kvp.Value.m_lv])
                {
                    hasWaitTutorial = true;
                    break;
                }
            }
        }

        if (hasWaitTutorial)
        {
            CSTutorialManager.Instance.ShowTutorial(TutorialType.EquipStarUp, null, true, 0);
        }
    }
}
