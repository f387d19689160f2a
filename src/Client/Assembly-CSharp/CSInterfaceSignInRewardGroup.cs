/*
 * Holds the day cells of one calendar row so the panel can reach them by index.
 */
using UnityEngine;

public class CSInterfaceSignInRewardGroup : MonoBehaviour
{
	public CSInterfaceSignInRewadDay[] m_DayItem;

	public CSInterfaceSignInRewardGroup()
	{
	}
}
