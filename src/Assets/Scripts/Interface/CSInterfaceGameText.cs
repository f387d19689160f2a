/*
 * Drives the in-fight text effects: the Fight banner, the KO, TKO, knock-down and time-out
 * banners, Miss, critical hits, floating damage numbers and a combo hit counter. Each banner
 * method hands the caller's callback to its CSPlayEffect, so the caller learns when the banner
 * ends. The KO and TKO banners first hide the combine UI. Damage and combo numbers are built one
 * digit per sprite, with sprite names taken from the CSGlobalScript colour lookups. The owner must
 * call Run every frame: it counts down the timer that PlayHit sets and, once that runs out, lets
 * CloseTextHit hide the counter.
 */
using UnityEngine;

using System;



public class CSInterfaceGameText : MonoBehaviour
{
    [SerializeField]
    private CSPlayEffect m_Text_Down;   // 被KO

    [SerializeField]
    private CSPlayEffect m_Text_Fight;  // Fight

    [SerializeField]
    private CSPlayEffect m_Text_Miss;   // Miss

    [SerializeField]
    private CSPlayEffect m_Text_KO;     // KO

    [SerializeField]
    private CSPlayEffect m_Text_TKO;    // TKO

    [SerializeField]
    private CSPlayEffect m_Text_BeKO;   // 我被KO

    [SerializeField]
    private CSPlayEffect m_Text_BeTimeKO;   // 時間到 非KO獲勝

    [SerializeField]
    private GameObject m_AttachComboHit;    // 連擊父物件

    [SerializeField]
    private CSPlayEffect m_Text_FirstHit;   // 連擊 - 初擊最大

    [SerializeField]
    private CSPlayEffect m_Text_Hit;    // 連擊 - 擊

    [SerializeField]
    private CSPlayEffect m_Text_Hitbg;  // 連擊 - 擊背景

    [SerializeField]
    private CSPlayEffect m_Text_HitNumber;  // 連擊 - 數字(含m_HitNumberSprite[0、1])

    [SerializeField]
    private UISprite[] m_HitNumberSprite;   // 連擊 - 數字Sprite

    [SerializeField]
    private GameObject m_AttachDamage;  // 傷害父物件

    [SerializeField]
    private UITexture m_Text_DamageMiss;  // MISS

    [SerializeField]
    private CSPlayEffect m_Text_Damage;   // 傷害

    [SerializeField]
    private UISprite[] m_Text_DamageIndex;  // 傷害數字

    [SerializeField]
    private GameObject m_AttachCritHit; // 爆擊父物件

    [SerializeField]
    private CSPlayEffect m_Text_CriticalHit;    // 爆擊



    /// <summary>
    /// Seconds left before the combo counter may be hidden. PlayHit resets it to 0.75 and Run
    /// counts it down.
    /// </summary>
    private float m_TextHitTime;

    private void Init()
    {
    }

    /// <summary>
    /// 執行.
    /// </summary>
    public void Run()
    {
        // While time remains, only the countdown runs. Once it reaches zero or below, CloseTextHit
        // is tried every frame, so the counter closes as soon as its other conditions also allow
        // it.
        if (m_TextHitTime > 0)
        {
            m_TextHitTime -= Time.deltaTime;
        }
        else
        {
            CloseTextHit();
        }
    }

    public void PlayFight(Action PlayEndCB)
    {
        m_Text_Fight.Play(PlayEndCB, false, float.MaxValue, true);
    }

    public void PlayKO(Action PlayEndCB)
    {
        // Hides the combine UI only if the game interface exists, so the banner can still play
        // without it.
        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.HideCombineUI();
        }

        m_Text_KO.Play(PlayEndCB, false, float.MaxValue, true);
    }

    public void PlayBeKO(Action PlayEndCB)
    {
        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.HideCombineUI();
        }

        m_Text_BeKO.Play(PlayEndCB, false, float.MaxValue, true);
    }

    public void PlayBeTimeKO(Action PlayEndCB)
    {
        m_Text_BeTimeKO.Play(PlayEndCB, false, float.MaxValue, true);
    }

    /// <summary>
    /// 顯示TKO.
    /// </summary>
    public void PlayTKO(Action PlayEndCB)
    {
        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.HideCombineUI();
        }

        m_Text_TKO.Play(PlayEndCB, false, float.MaxValue, true);
    }

    /// <summary>
    /// A damage of 0 shows the MISS texture and no digits. A negative damage hides both. There are
    /// five digit slots, and index 0 holds the ones digit.
    /// </summary>
    public void PlayDamage(Int32 damage, bool defense, bool crit)
    {
        // 更改狀態
        m_Text_DamageMiss.gameObject.SetActive(damage == 0);
        // Each slot is shown only when the number has that many digits. For example, 1234 shows
        // slots 0 to 3 and hides slot 4.
        m_Text_DamageIndex[0].gameObject.SetActive(damage > 0);
        m_Text_DamageIndex[1].gameObject.SetActive(damage >= 10);
        m_Text_DamageIndex[2].gameObject.SetActive(damage >= 100);
        m_Text_DamageIndex[3].gameObject.SetActive(damage >= 1000);
        m_Text_DamageIndex[4].gameObject.SetActive(damage >= 10000);

        // 傷害數字變更圖案
        if (damage > 0)
        {
            // Digits are taken from the right. For 1234, slot 0 gets 1234 % 10 = 4, slot 1 gets
            // 123 % 10 = 3, slot 2 gets 2 and slot 3 gets 1.
            m_Text_DamageIndex[0].spriteName = GetNumber(damage % 10, defense, crit);
            m_Text_DamageIndex[0].MakePixelPerfect();
        }
        if (damage >= 10)
        {
            m_Text_DamageIndex[1].spriteName = GetNumber(damage / 10 % 10, defense, crit);
            m_Text_DamageIndex[1].MakePixelPerfect();
        }
        if (damage >= 100)
        {
            m_Text_DamageIndex[2].spriteName = GetNumber(damage / 100 % 10, defense, crit);
            m_Text_DamageIndex[2].MakePixelPerfect();
        }
        if (damage >= 1000)
        {
            m_Text_DamageIndex[3].spriteName = GetNumber(damage / 1000 % 10, defense, crit);
            m_Text_DamageIndex[3].MakePixelPerfect();
        }
        if (damage >= 10000)
        {
            m_Text_DamageIndex[4].spriteName = GetNumber(damage / 10000 % 10, defense, crit);
            m_Text_DamageIndex[4].MakePixelPerfect();
        }

        // All digit sprites are set before the damage effect is played under m_AttachDamage.
        m_Text_Damage.PlayClone(null, m_AttachDamage, true, true, null, null);
    }

    /// <summary>
    /// The colour is chosen in this order: a critical hit always gives red, even when defending;
    /// otherwise an undefended hit gives blue and a defended one gives gray.
    /// </summary>
    private string GetNumber(int index, bool defense, bool crit)
    {
        if (crit == true)
        {
            return CSGlobalScript.s_GetFText_Red(index);
        }
        else if (defense == false)
        {
            return CSGlobalScript.s_GetFText_Blue(index);
        }

        return CSGlobalScript.s_GetFText_Gray(index);
    }

    /// <summary>
    /// 顯示爆擊.
    /// </summary>
    public float PlayCritiaclHit()
    {
        float playTime = m_Text_CriticalHit.PlayClone(null, m_AttachCritHit, true, true, null, null);

        CSCommonFunctionScript.ShakePhone();

        return playTime;
    }

    /// <summary>
    /// 顯示Miss.
    /// </summary>
    public void PlayMiss()
    {
        m_Text_Miss.PlayClone(null, gameObject, true, true, null, null);
    }

    /// <summary>
    /// 顯示初擊最大連擊數.
    /// </summary>
    public void PlayFirstHit()
    {
        m_Text_FirstHit.Play(null, true, float.MaxValue, true);
    }

    /// <summary>
    /// 顯示連擊數.
    /// </summary>
    public void PlayHit(int Index)
    {
        // 設置數字圖示
        if (Index < 10)
        {
            m_HitNumberSprite[0].spriteName = CSGlobalScript.s_GetFText_Red(Index);
            m_HitNumberSprite[1].spriteName = "Null";
        }
        else
        {
            m_HitNumberSprite[0].spriteName = CSGlobalScript.s_GetFText_Red(Index / 10);
            m_HitNumberSprite[1].spriteName = CSGlobalScript.s_GetFText_Red(Index % 10);
        }

        m_Text_Hit.Play(null, false, float.MaxValue, false);
        m_Text_HitNumber.Play(null, false, float.MaxValue, false);
        // Every hit restarts the 0.75 s window, so the counter stays on screen for at least that
        // long after the latest hit.
        m_TextHitTime = 0.75f;
    }

    /// <summary>
    /// 關閉Hit特效.
    /// </summary>
    public void CloseTextHit()
    {
        // 關閉Hit特效
        if (m_Text_Hit.gameObject.activeSelf == true && m_TextHitTime <= 0 && CSGameManager.s_instance.m_RolePlayer.ContinuousHitEnable == false)
        {
            m_Text_Hit.gameObject.SetActive(false);
            m_Text_HitNumber.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 顯示KO.
    /// </summary>
    public void PlayDown(ROLE_TYPE Loser, Action PlayEndCB)
    {
        // The camera blur focuses on the player's character only when the player is the one
        // knocked down.
        if (Loser == ROLE_TYPE.PLAYER)
        {
            CSCameraBreastWave.m_instance.StartBlur( CSCharManager.instance.m_Player );
        }

        if (CSInterfaceGame.s_Instance != null)
        {
            // Flashes the screen through the game manager with the arguments 10 and 5, only when
            // the game interface exists.
            CSGameManager.s_instance.PlayFlash(10, 5);
        }

        CSInterfaceGame.s_Instance.HideCombineUI();
        m_Text_Down.Play(PlayEndCB, false, float.MaxValue, true);
    }

}
