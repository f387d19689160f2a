/*
 * One reward tier of an activity: its index, ID, claim state, and the reward and target item
 * lists.
 */
using System.Collections.Generic;


public class CSActivityReward
{
	public int m_Index;
	public string m_ID = string.Empty;
	public int m_State;
	//0（可领）、1（不可领）、2（已领）
	public List<CSDatabase.RewardInfo> m_Reward = new List<CSDatabase.RewardInfo>();
	
	public List<CSDatabase.RewardInfo> m_TargetItem = new List<CSDatabase.RewardInfo>();
	
}
