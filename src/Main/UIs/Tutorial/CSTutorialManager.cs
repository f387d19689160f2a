/*
 * Runs one tutorial at a time and keeps the set of finished tutorials as a bit mask. ShowTutorial
 * first checks that mask, then loads a base panel and a stage panel for the given type, one after
 * the other. It hands the stage list to CSTutorialScript, which steps through it and calls back
 * into this manager to log each step and to end the tutorial. Ending a tutorial sets its bit. The
 * new mask is then sent to the server or, when offline, saved locally.
 */
using UnityEngine;
using System.Collections;
using System;

public class CSTutorialManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake. Other classes reach the manager through this field, so it refers to the most
    /// recently awakened instance.
    /// </summary>
    protected static CSTutorialManager s_Instance;

    public static CSTutorialManager Instance
    {
        get { return s_Instance; }
    }

    public long FinishValue
    {
        get { return m_FinishValue; }
    }

    GameObject m_Panel;
    GameObject m_StagePanel;
    private CSTutorialScript m_TutorialScript;

	TutorialType m_Type = TutorialType.None;

    Action m_FirstTimeClickCallback;
    Action m_FinishTutorialCallback;
    Action m_LoadingStageCallBack;

    bool m_IsInTutorial = false;

	/// <summary>
	/// Bit mask of finished tutorial types: bit (type - 1) is set once that type is done. It is
	/// seeded by Init and grows in TutorialEndOther.
	/// </summary>
	long m_FinishValue = 0;
    /// <summary>
    /// Counts the steps logged by SendTutorialStage since ShowTutorial last reset it to zero.
    /// </summary>
    int m_AccStage = 0;

    int m_StageStartIndex = 0;

    private void Awake()
    {
        s_Instance = this;
    }

    private void OnEnable()
    {
        ChangeTeachingFlagS2C.onRespond += OnChangeTeachingFlagRespond;
        LogTeachingFlagS2C.onRespond += OnCLogTeachingFlagRespond;
    }

    private void OnDisable()
    {
        ChangeTeachingFlagS2C.onRespond -= OnChangeTeachingFlagRespond;
        LogTeachingFlagS2C.onRespond -= OnCLogTeachingFlagRespond;
    }

    /// <summary>
    /// Expected to receive the stored finish mask before any ShowTutorial call. Until then every
    /// type reads as unfinished.
    /// </summary>
    public void Init(long TeachingFlag)
    {
        SetFinishValue(TeachingFlag);
    }

    public bool m_SkipTrainBaseAttribute;
    public bool m_SkipTrainSkill;
    public bool m_SkipEquipStarUp;
    public bool m_SkipLottery;
    public bool m_SkipPVP;
    public bool m_SkipEquipGloves;
    public bool m_SkipEliteBattle;
    public bool m_SkipBoxingCombo;
    public bool m_SkipBattleButton;   
    public bool m_SkipBattleFree1;    
    public bool m_SkipBattleAI;
    public bool m_SkipKnowBlueprint;
    public bool m_SkipKnowElite;
    public bool m_SkipMissionDaily;
    public bool m_SkipChangeRole;
    public bool m_SkipStore;
    public bool m_SkipExchangeCoin;
    public bool m_SkipOutSide;  
    public bool m_SkipFriend;
    public bool m_SkipSpecial;
    public bool m_SkipSupply_Trainer;
    public bool m_SkipSupply_Physician;
    public bool m_SkipSkill2;
    
    bool m_IsAutoShow = true;
    /// <summary>
    /// Returns false without loading anything when tutorials are switched off in the scene or the
    /// type is already finished. Any panel still open is torn down first, so only one tutorial is
    /// ever shown. Loading is asynchronous, so true only means the load has started. The callback,
    /// visibility flag and start index are kept in fields until LoadingStageCallBack uses them.
    /// </summary>
    public bool ShowTutorial(TutorialType Type, Action FirstTimeClickCallback = null, bool IsAutoShow = true, int StageStartIndex = 0)
    {
        if (!CSSceneManager.s_instance.m_ShowTutorial)
            return false;

        if (CheckIsFinish((int)Type))
            return false;

        if (m_Panel != null)
            DirectEnd();

        m_Type = Type;
        m_AccStage = 0;
        m_IsAutoShow = IsAutoShow;
        m_StageStartIndex = StageStartIndex;
        m_FirstTimeClickCallback = FirstTimeClickCallback;

        m_IsInTutorial = true;
        CSPromptManager.s_DirectHide();

		if (CSTalkingData.s_instance != null) {
			CSTalkingData.s_instance.OnBeginMission("Tutorial_" + m_Type.ToString(), true);
		}

        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("TutorialPanel_Base", "Prefab/UIs/Tutorial", true, LoadingCallBack, CSUIsManager.s_UIAttach);

        return true;
    }

    /// <summary>
    /// First link of the load chain. The type-specific stage prefab is requested only after the
    /// base panel exists, because the stage data is passed into the base panel's CSTutorialScript.
    /// </summary>
    void LoadingCallBack(GameObject _Panel)
    {
        m_Panel = _Panel;
        m_TutorialScript = m_Panel.gameObject.GetComponentInChildren<CSTutorialScript>();

        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("TutorialPanel_" + m_Type.ToString(), "Prefab/UIs/Tutorial", true, LoadingStageCallBack, CSUIsManager.s_UIAttach);
    }

    /// <summary>
    /// Last link of the load chain. It gives the stage list to the script, starts the first step,
    /// applies the auto-show flag, and then fires the one-shot callback registered through
    /// SetLoadingStageCallBack.
    /// </summary>
    void LoadingStageCallBack(GameObject _Panel)
    {
        m_StagePanel = _Panel;
        CSTutorialStage Stage = m_StagePanel.gameObject.GetComponentInChildren<CSTutorialStage>();
        m_TutorialScript.SetStartStage(m_StageStartIndex, Stage.m_AllTutorial, Stage.m_IsSaveInEnd);

        DoTutorial(m_FirstTimeClickCallback);

        SetVisible(m_IsAutoShow);

        if (m_LoadingStageCallBack != null)
        {
            m_LoadingStageCallBack();
            m_LoadingStageCallBack = null;
        }
    }

    public void SetLoadingStageCallBack(Action callback)
    {
        m_LoadingStageCallBack = callback;
    }

    public void SetVisible(bool IsVisible)
    {
        if (m_Panel != null)
            m_Panel.gameObject.SetActive(IsVisible);

        if (m_StagePanel != null)
            m_StagePanel.gameObject.SetActive(IsVisible);
    }

    void SetFinishValue(long FinishValue)
    {
        m_FinishValue = FinishValue;
    }

    public void SetTutorialFinishCallback(Action callback)
    {
        m_FinishTutorialCallback = callback;
    }

    public void DirectEnd()
    {
        if (m_Panel != null)
        {
            Destroy(m_Panel);
            m_Panel = null;
        }

        m_TutorialScript = null;


        if (m_StagePanel != null)
        {
            Destroy(m_StagePanel);
            m_StagePanel = null;
        }

        m_IsInTutorial = false;
    }

    /// <summary>
    /// With IsDirectEnd the panels are destroyed and the finish callback fires once. In every case
    /// the current type's bit is recorded through TutorialEndOther.
    /// </summary>
    public void TutorialEnd(bool IsDirectEnd = true)
    {
        if (IsDirectEnd)
        {
            DirectEnd();

            m_IsInTutorial = false;

            if (m_FinishTutorialCallback != null)
            {
                m_FinishTutorialCallback();
                m_FinishTutorialCallback = null;
            }
        }

        TutorialEndOther(m_Type);
    }

    /// <summary>
    /// Sets the type's bit and saves only when the bit was not already set, so repeated calls do
    /// nothing. Example: with mask 1 and a type whose value is 3, CheckValue is 4 and the mask
    /// becomes 5. The fight prompt flag is then set true for the listed types and false for any
    /// other type.
    /// </summary>
    public void TutorialEndOther(TutorialType tutorialtype)
    {
        long CheckValue = (1 << ((int)tutorialtype - 1));
        long Result = m_FinishValue | CheckValue;
        if (m_FinishValue != Result)
        {
            m_FinishValue = Result;
            SaveTutorial(m_FinishValue);

            CSPromptManager.s_Prompt_FightGeneral = (
                tutorialtype == TutorialType.EquipGloves
                || tutorialtype == TutorialType.EquipShoes
                || tutorialtype == TutorialType.EquipStarUp
                || tutorialtype == TutorialType.EquipSuit
                || tutorialtype == TutorialType.KnowBlueprint
                || tutorialtype == TutorialType.TrainBaseAttribute
                || tutorialtype == TutorialType.TrainSkill
                || tutorialtype == TutorialType.MissionDaily
                || tutorialtype == TutorialType.Lottery
                || tutorialtype == TutorialType.ChangeRole
                || tutorialtype == TutorialType.ExchangeCoin
                );

            CSTutorialUnlock.s_DoWaitList();
        }

    }

    /// <summary>
    /// Reports a type as finished whenever tutorials are disabled in the scene, so callers skip
    /// them. A negative mask makes every type read as unfinished.
    /// </summary>
    public bool CheckIsFinish(int Type)
    {
        if (!CSSceneManager.s_instance.m_ShowTutorial)
            return true;

        if (m_FinishValue < 0)
            return false;

        long CheckValue = (1 << (Type - 1));

        if ((m_FinishValue & CheckValue) > 0)
            return true;

        return false;
    }

    public void ClearCallback()
    {
        if (m_TutorialScript != null)
            m_TutorialScript.ClearCallback();
    }

    public void DoTutorial(Action ClickCallback = null)
    {
        if(m_TutorialScript != null)
            m_TutorialScript.DoTutorial(ClickCallback);
    }

    /// <summary>
    /// Called by CSTutorialScript.DoTutorial once per step. With no type given, it logs the current
    /// type and step counter. When the network is down, a table holding res "0" is passed along
    /// with the request. The counter advances even when an explicit type and stage are given.
    /// </summary>
    public void SendTutorialStage(TutorialType Type = TutorialType.None, int AccStage = -1)
    {
        Hashtable hashtable = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            hashtable = new Hashtable();
            hashtable.Add("res", "0");
        }

        if (Type == TutorialType.None)
        {
            LogTeachingFlagC2S.Send((int)(m_Type),
            m_AccStage, hashtable);
        }
        else
        {
            LogTeachingFlagC2S.Send((int)Type,
            AccStage, hashtable);
        }

        m_AccStage++;
    }

    void OnCLogTeachingFlagRespond(int res)
    { 
    }

    /// <summary>
    /// float.MaxValue is a marker for leaving the mask alpha unchanged. The second null check is
    /// needed because Click can end the tutorial, which runs DirectEnd and clears m_TutorialScript.
    /// </summary>
    public void Click(float Alpha = float.MaxValue)
    {
        if (m_TutorialScript != null)
        {
            m_TutorialScript.Click();

            if (m_TutorialScript != null && Alpha != float.MaxValue)
                m_TutorialScript.SetMaskAlpha(Alpha);
        }
    }

    public void SetMaskAlpha(float Alpha)
    {
        if (m_TutorialScript != null)
            m_TutorialScript.SetMaskAlpha(Alpha);
    }

    /// <summary>
    /// Receives the whole finish mask, not a single type. Online, it records analytics for the
    /// current type and sends the mask. Offline, it saves the mask through CSDataCenter instead.
    /// </summary>
    public void SaveTutorial(long Type)
    {
        if (CSNetworkManager.s_NowNetwork.m_Connection)
		{
			if (CSTalkingData.s_instance != null) {
				CSTalkingData.s_instance.OnCompleted ("Tutorial_" + m_Type.ToString (), true);
				CSTalkingData.s_instance.OnEvent ("教學", "完成", "Tutorial_" + m_Type.ToString ());
			}
			ChangeTeachingFlagC2S.Send(Type, null);
		}
        else
            CSDataCenter.s_instance.SaveTutorial(Type);
    }

    void OnChangeTeachingFlagRespond(long res)
    { 
    }

    public bool IsInTutorial()
    {
        return m_IsInTutorial;
    }

    public void StopTutorial()
    {
        m_IsInTutorial = false;
    }

    public void SetChangeModuleCallback(Action Callback)
    {
        if (m_TutorialScript != null)
            m_TutorialScript.SetChangeModuleCallback(Callback);
    }

    public CSTutorial GetNowTutorial()
    {
        if (m_TutorialScript != null)
            return m_TutorialScript.GetNowTutorial();
        else
            return null;
    }

    /// <summary>
    /// Forwards to the script to lower its stage index, so the next Click advances less far.
    /// </summary>
    public void SubStageIndex(int Value)
    {
        if (m_TutorialScript != null)
            m_TutorialScript.SubStageIndex(Value);
    }

	public TutorialType GetNowTutorialType(){
		return m_Type;
	}

    public bool IsCanClick() 
    {
        return m_TutorialScript.IsCanClick();    
    }

    public void SetButtonEvent(string depiction = "", Action callback = null)
    {
        if (m_TutorialScript != null)
            m_TutorialScript.SetButtonEvent(depiction, callback);
    }
}
