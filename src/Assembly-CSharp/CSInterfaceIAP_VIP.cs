/*
 * Fills the VIP benefits panel when it wakes, comparing level 0 with level 1 VIP data, then hides
 * it until Show is called. Awake clears every label and writes rows in order: up to two mission
 * reward rows first, then five fixed comparison rows, then an optional second-skill row. A running
 * index keeps the rows packed with no gaps. SetData turns a localized template into colored text
 * for one label.
 */
using UnityEngine;


public class CSInterfaceIAP_VIP : MonoBehaviour {

	#region PUBLIC
	#endregion


	#region UIS OBJ 
	/// <summary>
	/// Awake fills these rows in order and SetData indexes the array directly, so it must hold
	/// enough labels for every row written, up to eight.
	/// </summary>
	[SerializeField] UILabel[] m_Label;
	#endregion

	#region MONO FUNCTION
	//=========================================================
	void Awake () {
		foreach(var label in m_Label){
			label.text = string.Empty;
		}
		var Data = CSDatabase.instance.GetVipDataByLevel(0);
		var Data2 = CSDatabase.instance.GetVipDataByLevel(1);
		// Index of the next free label. Each written row increments it, so when a reward row is
		// skipped the later rows move up.
		int Acc = 0;
		var MissionInfo = CSDatabase.instance.GetMissionInfoById(Data2.m_MissionID);
		if ( MissionInfo != null ){
			// A value of -1 means not found, and a row is written only for a positive amount. If
			// several rewards match, the last one wins.
			int vcoin = -1, pass = -1;
			foreach(var RewardData in MissionInfo.m_reward) {
				if(RewardData.m_ID == "vcoin") {
					vcoin = RewardData.m_Amount;
				}
				else {
					var ItemData = CSDatabase.instance.GetItemInfoById(RewardData.m_ID);
					if(ItemData != null && ItemData.m_effectCode == CSDatabase.ItemEffectCode.PassTicket) {
						pass = RewardData.m_Amount;
					}
				}
			}
			if ( vcoin > 0 ){
				SetData( Acc, "VIP_Mission1", vcoin );
				Acc++;
			}
			if ( pass > 0 ){
				SetData( Acc, "VIP_Mission2", pass );
				Acc++;
			}
		}
		SetData( Acc, "VIP_BuyAP", Data.m_BuyApTimes, Data2.m_BuyApTimes );
		Acc++;
		SetData( Acc, "VIP_BuyTP", Data.m_BuyTrainingTimes, Data2.m_BuyTrainingTimes );
		Acc++;
		SetData( Acc, "VIP_MaxTP", Data.m_TrainingPointMax, Data2.m_TrainingPointMax );
		Acc++;
		SetData( Acc, "VIP_ResetElite", Data.m_EliteBattleRestartTimes, Data2.m_EliteBattleRestartTimes );
		Acc++;
		SetData( Acc, "VIP_ChangeCoin", Data.m_ChangeCoinTimes, Data2.m_ChangeCoinTimes );
		Acc++;
		if ( Data2.m_SkillAmount > 1 ){
			SetData( Acc, "VIP_UnlockSkill2" );
			Acc++;
		}
		Hide();
	}
	//--------------------------------------------
	void SetData ( int Acc, string Text, int Value1=-999, int Value2=-999 ) {
		var Str = Localization.Get(Text);
		if(Value1 != -999) { Str = Str.Replace("##", "[FF0000]" + Value1.ToString() + "[135BAB]"); }
		if(Value2 != -999) { Str = Str.Replace("@@", "[FF0000]" + Value2.ToString() + "[135BAB]"); }
		m_Label[Acc].color = Color.white;
		m_Label[Acc].text ="[135BAB]"+ Str;
	}
	//--------------------------------------------
	public void Show () {
		this.gameObject.SetActive(true);
	}
	//--------------------------------------------
	public void Hide () {
		this.gameObject.SetActive(false);
	}

	#endregion



}
