/*
 * Pairs the count m_AccCount with its list of reward entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSInviteData
{
	public int m_AccCount;
	public List<CSDatabase.RewardInfo> m_Reward = new List<CSDatabase.RewardInfo>();
}
