/*
 * Tints the bar with Color on each progress update and shows the gauge for m_displayTime seconds
 * after it, hiding it again once that time has passed.
 */
using UnityEngine;
using System;

public class HitPointBar : ProgressBar
{
	DateTime m_lastUpdateAt;

	[SerializeField]
	int m_displayTime;

	[SerializeField]
	GameObject m_gauge;

	Color m_color = Color.green;

	public Color Color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public virtual void UpdateProgress()
	{
		((Component)Bar).GetComponent<tk2dSlicedSprite>().color = m_color;
		base.UpdateProgress();
		// Update compares TimeProvider time against this stamp.
		m_lastUpdateAt = President.TimeProvider.time;
	}

	void Update()
	{
		if (m_gauge.activeSelf)
		{
			if ((President.TimeProvider.time - m_lastUpdateAt).TotalSeconds > m_displayTime)
			{
				m_gauge.SetActive(false);
			}
		}
		else
		{
			if ((President.TimeProvider.time - m_lastUpdateAt).TotalSeconds < m_displayTime)
			{
				m_gauge.SetActive(true);
			}
		}
	}
}
