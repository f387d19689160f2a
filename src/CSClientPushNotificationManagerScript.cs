/*
 * A singleton MonoBehaviour that schedules four Android local notifications: action points full,
 * training points full, the next free-AP time and the next store refresh. Each has an on/off flag
 * stored in PlayerPrefs under an m_NOTI_* key, where 1 means on and a missing key also means on.
 * Each also has an m_KEY_NOTI_* key that holds the scheduled notification's ID so it can be
 * cancelled later. Start loads the flags and cancels everything. CheckAndStartCountNotifications
 * cancels and reschedules, and it also runs in OnDestroy.
 */
using UnityEngine;
using System;

public class CSClientPushNotificationManagerScript : MonoBehaviour {
    private const int FLAG_OPEN = 1;
    private const int FLAG_CLOSE = 0;
    /// <summary>
    /// One second in DateTime ticks, at 100 nanoseconds per tick.
    /// </summary>
    private const long SECOND_TICKS = 10000000L;

    protected static CSClientPushNotificationManagerScript s_Instance;
    public static CSClientPushNotificationManagerScript Instance
    {
        get 
        {
            return s_Instance;
        }
    }

    void Awake(){
        // Whichever instance woke last becomes the one Instance returns.
        s_Instance = this;
    }

    void Start()
    {
        m_IsNotifyActFull = PlayerPrefs.GetInt(m_NOTI_ACT_FULL, FLAG_OPEN) == FLAG_OPEN;
        m_IsNotifyTrainPointFull = PlayerPrefs.GetInt(m_NOTI_TRAINPOINT_FULL, FLAG_OPEN) == FLAG_OPEN;
        m_IsNotifyGetAP = PlayerPrefs.GetInt(m_NOTI_GET_AP, FLAG_OPEN) == FLAG_OPEN;
        m_IsNotifyStoreRefresh = PlayerPrefs.GetInt(m_NOTI_STORE_REFRESH, FLAG_OPEN) == FLAG_OPEN;
        CancelAllPushNotifications();
    }

    /// <summary>
    /// Everything is cancelled first. If the player data or database is missing, nothing is
    /// rescheduled.
    /// </summary>
    public void CheckAndStartCountNotifications()
    {
        CancelAllPushNotifications();
        if(CSDataCenter.m_PKHallRoad != null && CSDatabase.instance!=null){
            CalculateActPush();  
            CalculateTrainPointPush();
            CalculateGetAPPush();
            CalculateStoreRefreshPush();
        }
    }

    void OnDestroy()
    {
        CheckAndStartCountNotifications();
    }

    #region Act
    public void CalculateActPush()
    {
        if(m_IsNotifyActFull)
        {
            int max = CSDatabase.instance.GetMaxAP(CSDataCenter.m_PKHallRoad.LV);
            if(CSDataCenter.m_PKHallRoad.AP < max)
            {
                // Time until full is the time left until the next point, plus one recovery period
                // for each point after that. Example: AP 7, max 10, recovery 300 and last add 100
                // before now gives (300-100) + 300*(10-7-1) = 800.
                long finalTime = CSDataCenter.m_PKHallRoad.APLastAddTime + CSDataCenter.s_RecoveryAPTime - CSDataCenter.s_instance.GetNowTime() + 
                        CSDataCenter.s_RecoveryAPTime * (max - CSDataCenter.m_PKHallRoad.AP -1);
                Debug.Log("after "+finalTime+" seconds have act full push");
                scheduleNotification(m_KEY_NOTI_ACT_FULL, finalTime, "Push_APIsFull","Push_APIsFullLetsPlay", "Push_APIsFullSub", "Act is Full");
            }
        }
    }
    #endregion
    #region Train Point
    public void CalculateTrainPointPush()
    {
        if(!m_IsNotifyTrainPointFull)
        {
            return;
        }
        // If the VIP's max exists it replaces the base max, both for the "already full" check and
        // for the formula below.
        if(CSDataCenter.s_instance.m_VIP != null)
        {
            if (CSDataCenter.m_PKHallRoad.PT_Amount >= CSDataCenter.s_instance.m_VIP.m_TrainingPointMax)
                return;
        }
        else if(CSDataCenter.m_PKHallRoad.PT_Amount >= CSGlobalScript.s_MaxBaseTrainPoint)
        {
            return;
        }

        int max = CSGlobalScript.s_MaxBaseTrainPoint;
        if(CSDataCenter.s_instance.m_VIP != null)
            max = CSDataCenter.s_instance.m_VIP.m_TrainingPointMax;
        
        // Same formula as the action-point push, using PT_Time and the point recovery period.
        long finalTime = CSDataCenter.m_PKHallRoad.PT_Time + CSDataCenter.s_RecoveryPointTime - CSDataCenter.s_instance.GetNowTime() + 
                CSDataCenter.s_RecoveryPointTime * (max - CSDataCenter.m_PKHallRoad.PT_Amount - 1);
        Debug.Log("after "+finalTime+" seconds have train point full push");
        scheduleNotification(m_KEY_NOTI_TRAINPOINT_FULL, finalTime, "Push_TrainPointIsFull","Push_TrainPointIsFullLetsPlay","Push_TrainPointIsFullSub", "TrainPoint is Full");
    }
    #endregion
    #region Get AP
    public void CalculateGetAPPush()
    {
        if(!m_IsNotifyGetAP)
        {
            return;
        }
        CSDatabase.EventTimeInfo L_EventTime = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.Get_AP);
        if(L_EventTime != null)
        {
            Int64 L_ResultTime = 0;
            
            DateTime L_PlayerTime = CSCommonFunctionScript.GetTime(CSDataCenter.s_instance.GetNowTime());
            
            int L_Time = 0;
            // The event time is an HHMM integer, e.g. "1230" for 12:30. If it fails to parse,
            // L_Time stays 0 (midnight), which the test below always moves to the next day.
            int.TryParse(L_EventTime.m_TimeString, out L_Time);
            
            DateTime L_EventTimeTime = new DateTime(L_PlayerTime.Year, L_PlayerTime.Month, L_PlayerTime.Day, L_Time / 100, L_Time % 100, 0);
            
            // If the event minute has already arrived or passed today, tomorrow's occurrence is
            // used. Example: at 13:05:00 with 1230, the target is the next day's 12:30, which is
            // 84300 seconds away.
            if (L_PlayerTime.Hour * 100 + L_PlayerTime.Minute >= L_Time)
            {
                L_EventTimeTime = L_EventTimeTime.AddDays(1);
            }
            
            // Integer division drops the fraction of a second.
            L_ResultTime = (L_EventTimeTime.Ticks - L_PlayerTime.Ticks) / 10000000;
            
            Debug.Log("after " + L_ResultTime + " seconds have get ap push");

            scheduleNotification(m_KEY_NOTI_GET_AP, L_ResultTime,"Push_ToGetFreeAP" , "Push_ToGetFreeAPLetsPlay","Push_ToGetFreeAP2","To Get Free AP");
        }
    }
    #endregion
    #region Store Refresh
    public void CalculateStoreRefreshPush()
    {
        if(!m_IsNotifyStoreRefresh)
        {
            return;
        }
        // Same calculation as CalculateGetAPPush, using the market-refresh event time.
        CSDatabase.EventTimeInfo L_EventTime = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.Normal_Market_Refresh);
        if(L_EventTime != null)
        {
            Int64 L_ResultTime = 0;
			
			DateTime L_PlayerTime = CSCommonFunctionScript.GetTime(CSDataCenter.s_instance.GetNowTime());
			
			int L_Time = 0;
			int.TryParse(L_EventTime.m_TimeString, out L_Time);
			
			DateTime L_EventTimeTime = new DateTime(L_PlayerTime.Year, L_PlayerTime.Month, L_PlayerTime.Day, L_Time / 100, L_Time % 100, 0);
			
			if (L_PlayerTime.Hour * 100 + L_PlayerTime.Minute >= L_Time)
			{
				L_EventTimeTime = L_EventTimeTime.AddDays(1);
			}
			
			L_ResultTime = (L_EventTimeTime.Ticks - L_PlayerTime.Ticks) / 10000000;
			
			Debug.Log("after " + L_ResultTime + " seconds have store refresh push");

            scheduleNotification(m_KEY_NOTI_STORE_REFRESH, L_ResultTime, "Push_StoreRefresh", "Push_StoreRefreshLetsPlay", "Push_StoreRefresh2", "Store Refresh");
        }
    }
    #endregion
    #region push
    private void scheduleNotification(string Key, long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
    {
        // The ID saved earlier under Key is cancelled first (-1 if none), so each kind has at most
        // one pending notification from this method. title, subtitle and tickerText are
        // localization keys; extraData is passed as it stands.
        EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt(Key, -1));

        int Tag = EtceteraAndroid.scheduleNotification(secondsFromNow, Localization.Get(title), Localization.Get(subtitle), Localization.Get(tickerText), extraData, "small_icon", "large_icon" , -1);
        PlayerPrefs.SetInt(Key, Tag);
        PlayerPrefs.Save();
    }


    private void ScheduleLocalNotification(long secondsFromNow, string title, string subtitle)
    {
    }
#endregion



    //for setting to switch on/off
    #region Act
    public string m_NOTI_ACT_FULL = "Notifiy_Act_Full_Event";
    /// <summary>
    /// Public fields are serialized by Unity, so values set in the Inspector can replace these
    /// default key names.
    /// </summary>
    public string m_KEY_NOTI_ACT_FULL = "KEY_Notifiy_Act_Full_Event";
    public bool m_IsNotifyActFull = true;

    /// <summary>
    /// Only the stored flag changes here. Scheduled notifications follow the flag at the next
    /// CheckAndStartCountNotifications.
    /// </summary>
    public void SwitchActNotificationFlag()
    {
        m_IsNotifyActFull = (m_IsNotifyActFull)?false:true;
        SetPushNotifications(m_NOTI_ACT_FULL, m_IsNotifyActFull);
    }
    #endregion

    #region Train Point
    public string m_NOTI_TRAINPOINT_FULL = "Notifiy_TrainPoint_Full_Event";
    public string m_KEY_NOTI_TRAINPOINT_FULL = "KEY_Notifiy_TrainPoint_Full_Event";
    public bool m_IsNotifyTrainPointFull = true;

    public void SwitchTrainPointNotificationFlag()
    {
        m_IsNotifyTrainPointFull = (m_IsNotifyTrainPointFull)?false:true;
        SetPushNotifications(m_NOTI_TRAINPOINT_FULL, m_IsNotifyTrainPointFull);
    }
    #endregion

    #region Get AP
    public string m_NOTI_GET_AP = "Notifiy_Get_AP_Event";
    public string m_KEY_NOTI_GET_AP = "KEY_Notifiy_Get_AP_Event";
    public bool m_IsNotifyGetAP = true;

    public void SwitchGetAPNotificationFlag()
    {
        m_IsNotifyGetAP = (m_IsNotifyGetAP)?false:true;
        SetPushNotifications(m_NOTI_GET_AP, m_IsNotifyGetAP);
    }
    #endregion

    #region Store Refresh
    public string m_NOTI_STORE_REFRESH = "Notifiy_Store_Refresh_Event";
    public string m_KEY_NOTI_STORE_REFRESH = "KEY_Notifiy_Store_Refresh_Event";
    public bool m_IsNotifyStoreRefresh = true;
	
	public void SwitchStoreRefreshNotificationFlag()
	{
        m_IsNotifyStoreRefresh = (m_IsNotifyStoreRefresh)?false:true;
        SetPushNotifications(m_NOTI_STORE_REFRESH, m_IsNotifyStoreRefresh);
	}
	#endregion

    /// <summary>
    /// Writes 1 or 0, the same values as FLAG_OPEN and FLAG_CLOSE, and is used for all four flag
    /// keys.
    /// </summary>
    private void SetPushNotifications(string KEY , bool IsNotifyStoreRefresh)
    {
        if (IsNotifyStoreRefresh)
        {
            PlayerPrefs.SetInt(KEY, 1);
        }
        else
        {
            PlayerPrefs.SetInt(KEY, 0);
        }
        PlayerPrefs.Save();
    }

    private void ClearPushNotifications(string Key)
    {
        Debug.Log("ClearPushNotifications "+Key);
        EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt(Key,-1));
        // Resetting to -1 stops a later cancel from targeting an ID that is already gone.
        PlayerPrefs.SetInt(Key, -1);
        PlayerPrefs.Save();
    }
    public void CancelAllPushNotifications()
    {
        ClearPushNotifications(m_KEY_NOTI_ACT_FULL);
        ClearPushNotifications(m_KEY_NOTI_TRAINPOINT_FULL);
        ClearPushNotifications(m_KEY_NOTI_GET_AP);
        ClearPushNotifications(m_KEY_NOTI_STORE_REFRESH);
        EtceteraAndroid.cancelAllNotifications();
    }
}
