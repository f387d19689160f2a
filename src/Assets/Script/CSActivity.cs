/*
 * Rotates a banner through running and upcoming activities, cross-fading between two item views.
 * Start builds the list with running activities first and not-yet-open ones after, then shows the
 * first. UpdateNowData publishes the shown entry in the static s_NowActivityData, advances the
 * index with wraparound and, with two or more entries, schedules Change after m_PlayTime seconds.
 * Change swaps the two views so the one just shown fades and shrinks while the other gets the next
 * entry and grows in, and PlayEnd hides the old view when its fade ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSActivity : MonoBehaviour 
{
	public static CSActivityData						s_NowActivityData;

	private	List<CSActivityData> m_ActivityData = new List<CSActivityData>();

	[SerializeField]CSActivityItem						m_ActivityItem1;
	[SerializeField]CSActivityItem						m_ActivityItem2;
	CSActivityItem										m_ActivityItem_Now;
	CSActivityItem										m_ActivityItem_Other;

	[SerializeField]float								m_PlayTime=3;
	[SerializeField]float								m_FadeTime=1;

	int													m_NowIndex = 0;

	void Start () 
	{
		// When GetLockResult for BattleAI returns true, the whole banner is hidden and no activity
		// data is loaded.
		if (CSDatabase.instance.GetLockResult( CSDatabase.LockType.BattleAI, false ))
		{
			gameObject.SetActive( false );
		}
		else
		{
			List<CSActivityData> ActivityDatas = CSDataCenter.s_instance.GetActivityData();
			//第一個順序是 開啟中的活動
			CSDataCenter.s_instance.SortActivityData( ActivityDatas,m_ActivityData, CSActivityData.OpenState.Doing);
			//第二個順序是 即將開啟的活動
			CSDataCenter.s_instance.SortActivityData( ActivityDatas,m_ActivityData, CSActivityData.OpenState.NotOpen);
			
			//準備預設
			m_ActivityItem2.m_BG.alpha = 0;
			// The second view starts transparent and at zero scale so the first Change can fade
			// and grow it in from nothing.
			m_ActivityItem2.m_BG.transform.localScale = Vector3.zero;
			m_ActivityItem_Now = m_ActivityItem1;
			m_ActivityItem_Other = m_ActivityItem2;
			m_ActivityItem_Other.gameObject.SetActive(false);
			
			if (m_ActivityData.Count>0)
			{
				UpdateNowData();
			}
			else
			{
				m_ActivityItem_Now.gameObject.SetActive(false);
			}
		}
	}


	void UpdateNowData()
	{
		// While the OpenInvite key exists in PlayerPrefs nothing is shown or scheduled, so the
		// rotation also stops.
		if (!PlayerPrefs.HasKey("OpenInvite"))
		{

			s_NowActivityData = m_ActivityData[m_NowIndex];
			
			m_ActivityItem_Now.gameObject.SetActive(true);
			m_ActivityItem_Now.SetData(s_NowActivityData);
		
			// With three entries the index runs 0, 1, 2 and then wraps to 0, so the next call
			// shows the first entry again.
			m_NowIndex++;
			if (m_NowIndex>=m_ActivityData.Count)
			{
				m_NowIndex = 0;
			}
			
			if (m_ActivityData.Count>1)
			{
				Invoke("Change",m_PlayTime);
			}
		}
	}


	public void Change()
	{
		// Swapping before UpdateNowData puts the next entry on the view about to appear, while
		// m_ActivityItem_Other then holds the one leaving.
		CSActivityItem TempActivityItem = m_ActivityItem_Now;
		m_ActivityItem_Now = m_ActivityItem_Other ;
		m_ActivityItem_Other = TempActivityItem;
		
		UpdateNowData();
		
		CSCommonFunctionScript.AlphaBlending
			(	
			 m_ActivityItem_Other.m_BG
			 ,m_FadeTime
			 ,0
			 ,PlayEnd
			 ,0
			 ,_EaseType:
				EaseType.EaseOutSine				
			 );
		
		CSCommonFunctionScript.AlphaBlending
			(	
			 m_ActivityItem_Now.m_BG
			 ,m_FadeTime
			 ,1
			 ,null
			 ,0
			 ,_EaseType:
				EaseType.EaseOutSine				
			 );
		
		
		// The scale tweens take half of m_FadeTime, for example 0.5 seconds with the default fade
		// of 1.
		CSCommonFunctionScript.LocalScaleTo
			(	
			 m_ActivityItem_Other.m_BG.transform
			 ,Vector3.zero
			 ,m_FadeTime*0.5f
			 ,EaseType.Linear	
			 ,null
			 ,0
			 );
		
		CSCommonFunctionScript.LocalScaleTo
			(	
			 m_ActivityItem_Now.m_BG.transform
			 ,Vector3.one
			 ,m_FadeTime*0.5f
			 ,EaseType.Linear	
			 ,null
			 ,0
			 );


	}

	/// <summary>
	/// Passed as the fade-out callback in Change, so the outgoing view is deactivated only after it
	/// is fully transparent.
	/// </summary>
	public void PlayEnd()
	{
		m_ActivityItem_Other.gameObject.SetActive(false);
	}
}
