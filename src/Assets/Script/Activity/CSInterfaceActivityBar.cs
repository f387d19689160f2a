/*
 * Fills a progress bar for an activity whose reward IDs are numeric thresholds, read in list
 * order. Each threshold already passed counts 1, and the segment being filled counts as a
 * fraction. The total over the threshold count gives the slider value, and evenly spaced labels
 * show each threshold.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSInterfaceActivityBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_BarValue;
	[SerializeField]
	private UISlider m_BarSlider;
	[SerializeField]
	private UILabel[] m_BarArrowValue;

	CSItemObject m_ItemObject;

	public void SetBarData(CSActivityData ActivityData)
	{
		int l_PrevProgress = 0;
		int l_NextProgress = 0;
		float l_Goal = 0;
		List<int> l_Progress = new List<int>();

		foreach (CSActivityReward k in ActivityData.m_Reward)
			l_Progress.Add(int.Parse(k.m_ID));

		int l_Progress_Amount = ActivityData.m_Progress;

		// With thresholds [10, 30, 60] and progress 20, the loop stops in the [10, 30) segment
		// with l_Goal at 1. It then adds (20 - 10) / (30 - 10) = 0.5, and the slider reads 1.5 / 3
		// = 0.5. Progress of 60 or more passes all three and gives 1.
		foreach (int j in l_Progress)
		{
			if (l_Goal > 0)
				l_PrevProgress = l_NextProgress;

			l_NextProgress = j;

			if(l_Progress_Amount >= l_PrevProgress && l_Progress_Amount < l_NextProgress)
				break;
			l_Goal += 1;
		}

		if (l_Goal < l_Progress.Count)
			l_Goal += (1.0f * (l_Progress_Amount - l_PrevProgress) / (1.0f * (l_NextProgress - l_PrevProgress)));

		m_BarSlider.value = l_Goal / (1.0f * l_Progress.Count);
		m_BarValue.text = l_Progress_Amount + "/" + l_Progress[l_Progress.Count - 1];

		foreach(UILabel l_Label in m_BarArrowValue)
			l_Label.gameObject.SetActive(false);

		// Label i sits at (i + 1) * unit - half: a foreground width of 320 gives 300, half 150 and
		// unit 100, placing three labels at -50, 50 and 150.
		int l_Width = m_BarSlider.foregroundWidget.width - 20;
		int l_Half = l_Width / 2;
		int l_Unit = l_Width / l_Progress.Count;

		for (int i = 0; i < l_Progress.Count && i < m_BarArrowValue.Length; i++)
		{
			UILabel l_Target = m_BarArrowValue[i];
			l_Target.gameObject.SetActive(true);
			l_Target.text = l_Progress[i].ToString();
			int l_PosX = (i + 1) * l_Unit - l_Half;
			l_Target.transform.localPosition = new Vector3(l_PosX, l_Target.transform.localPosition.y, l_Target.transform.localPosition.z);
		}
	}
}
