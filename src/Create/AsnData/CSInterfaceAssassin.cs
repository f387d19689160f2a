/*
 * Drives the assassin chapter screen. Start looks up the current chapter, then fills progress,
 * description, battle button and finish banner, downloads the boss images and arms a countdown to
 * the activity end time. FixedUpdate re-checks the countdown and copies the AP label from
 * CSInterfaceBasicInfo on every physics step. When time runs out, the timer text changes, the
 * battle button hides and counting stops. Destroying the screen outside app quit switches music to
 * HALLROOM and hides item messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceAssassin : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static CSInterfaceAssassin s_instance;


    public CSInterfaceAsnInfo m_AsnInfo;
    public UILabel Lab_AP;
    public UILabel m_ChapterProgress;
    public UILabel m_ChapterDescript;
    public UILabel m_Timer;
    public GameObject m_BattleBtn;
    public GameObject m_FinishBanner;

    public UITexture m_BossPic;
    public UITexture m_BossLogo_L;
    public UITexture m_BossLogo_S;
    public UITexture m_BossLogo_R;
    public UITexture m_BossWarn;

    long _NowServerTime;
    long _EndTime;
    /// <summary>
    /// Gates CheckEndTime; set by LoadChapterData, cleared once the time has run out.
    /// </summary>
    bool _TimeCount;

    CSDatabase.ChapterInfo _CInfo;

    void Awake()
    {
        s_instance = this;
    }
    void OnDestroy()
    {
        s_instance = null;

        if (!CSGameApplication.isQuitting)
        {
            CSAudioManager.m_AudioManager.ChangeMusic((int)SCENE_MUSIC.HALLROOM, true);
            CSMessageItem.s_instance.OnMessageHide();
        }
    }

    void Start()
    {
        LoadChapterData();
    }

    void FixedUpdate()
    {
        CheckEndTime();
        Lab_AP.text = CSInterfaceBasicInfo.s_instance.Lab_AP.text;
    }

    public void LoadChapterData()
    {
        _CInfo = new CSDatabase.ChapterInfo();
        _CInfo = CSDatabase.instance.GetChapterInfoById(CSDataCenter.s_instance.m_NowAsnChapter);

        // With no chapter data, the screen logs, goes back through the basic info return handler
        // and skips the rest.
        if (_CInfo == null)
        {
            print("沒有關卡資料");
            OnReturnClick();
            return;
        }

        m_AsnInfo.SetData(_CInfo, CSDataCenter.s_instance.m_NowAsnProgress);
        int _ProgressIndex = CSDataCenter.s_instance.m_NowAsnProgress;

        // A finished chapter shows one past the stored progress; progress 3 with finished set
        // shows 4.
        if (CSDataCenter.s_instance.m_AsnFinished == true)
        {
            _ProgressIndex += 1;
        }

        m_ChapterProgress.text = _ProgressIndex.ToString();
        m_ChapterDescript.text = _CInfo.m_Description;

        _EndTime = CSDataCenter.s_instance.m_NowAsnActivity.m_TimeEnd;
        _TimeCount = true;

        // The battle button and finish banner are always opposite.
        m_BattleBtn.SetActive(!CSDataCenter.s_instance.m_AsnFinished);
        m_FinishBanner.SetActive(CSDataCenter.s_instance.m_AsnFinished);

        if (!string.IsNullOrEmpty(_CInfo.m_Icon))
        {
            StartCoroutine(LoadImage());
        }

        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);

        CSInterfaceBattleLoading.s_instance.SetVisible(false);
    }

    /// <summary>
    /// Downloads three images one after another, each waiting for the previous one: icon, icon +
    /// "_logo", icon + "_warn". Each texture is applied only when its data center field is
    /// non-null, so a missing image leaves its texture unchanged and the next download still runs.
    /// </summary>
    public IEnumerator LoadImage()
    {
        yield return StartCoroutine(CSDataCenter.s_instance.AsnDownloadImages(_CInfo.m_Icon, "BossImage"));
        if (CSDataCenter.s_instance.m_BossImage != null)
        {
            m_BossPic.mainTexture = CSDataCenter.s_instance.m_BossImage;
        }

        yield return StartCoroutine(CSDataCenter.s_instance.AsnDownloadImages(_CInfo.m_Icon + "_logo", "BossLogo"));
        if (CSDataCenter.s_instance.m_BossLogo != null)
        {
            m_BossLogo_L.mainTexture = CSDataCenter.s_instance.m_BossLogo;
            m_BossLogo_S.mainTexture = CSDataCenter.s_instance.m_BossLogo;
            m_BossLogo_R.mainTexture = CSDataCenter.s_instance.m_BossLogo;
        }

        yield return StartCoroutine(CSDataCenter.s_instance.AsnDownloadImages(_CInfo.m_Icon + "_warn", "BossWarn"));
        if (CSDataCenter.s_instance.m_BossWarn != null)
        {
            m_BossWarn.mainTexture = CSDataCenter.s_instance.m_BossWarn;
        }
    }

    public void OnReturnClick()
    {
        CSInterfaceBasicInfo.s_instance.OnReturnClick();
    }

    /// <summary>
    /// Remaining time is end minus server now, clamped at zero. For example, end 1000 and now 1200
    /// gives -200, clamped to 0, which takes the expired branch. A positive value shows the
    /// localized label with the time in a yellow color tag.
    /// </summary>
    public void CheckEndTime()
    {
        if (CSDataCenter.m_PKHallRoad != null && _TimeCount == true)
        {
            _NowServerTime = CSDataCenter.m_PKHallRoad.GetNowTime();
            long _LastTime = _EndTime - _NowServerTime;
            if (_LastTime <= 0)
            {
                _LastTime = 0;
            }

            if (_LastTime > 0)
            {
                var _TimeStr = CSCommonFunctionScript.TimeLongToStringCht(_LastTime);
                m_Timer.text = Localization.Get("RankEndTime") + ":[ffff00ff]" + _TimeStr + "[-]";
            }
            else
            {
                m_Timer.text = Localization.Get("getItemActivityReward_-3");
                m_BattleBtn.SetActive(false);
                _TimeCount = false;
            }
        }
    }
}
