/*
 * Fills a dialog with a building's name, sprite and cash count, and on each late update shows the
 * remaining time of the attached building bar. Hours and minutes appear only when they are
 * non-zero, while seconds are always shown.
 */
using UnityEngine;
using System;
using President.Models;

public class ProducingDialog : MonoBehaviour {
	public TextMesh m_BuildingName;
	public tk2dSprite m_Sprite;
	public TextMesh m_TimeString;
	public TextMesh m_CashCount;
	public Button m_CompleteButton;

	public President.Grid.ProduceController m_ProduceController;

	public BuildingBar m_Bar;
	

	public void SetData(President.Grid.ProduceController controller, string name, string spriteName, int count)
	{
		m_ProduceController = controller;
		m_Bar = null;

		TextMeshUtility.SetText(m_BuildingName, name, string.Empty);
		m_Sprite.SetSprite(spriteName);
		TextMeshUtility.SetText(m_CashCount, count.ToString(), string.Empty);
	}

	public void Complete()
	{
	}

	void LateUpdate()
	{
		if (m_Bar && !m_Bar.IsComplete) {
			// Remaining seconds are the bar's total minus its current value.
			double total = m_Bar.Progress.Total - m_Bar.Progress.Current;
			TimeSpan ts = TimeSpan.FromSeconds(total);
			string MinSec = string.Format("{0:D2}h:{1:D2}m:{2:D2}s:{3:D3}ms",
				ts.Hours, 
				ts.Minutes, 
				ts.Seconds, 
				ts.Milliseconds);
			
			MinSec = string.Empty;
			// For 3725 seconds this builds "01h:02m:05s"; for 65 seconds, "01m:05s"; for 5
			// seconds, "05s".
			if (ts.Hours > 0)
				MinSec += ts.Hours.ToString("D2") + "h:";

			if (ts.Minutes > 0)
				MinSec += ts.Minutes.ToString("D2") + "m:";

			MinSec += ts.Seconds.ToString("D2") + "s";

			TextMeshUtility.SetText(m_TimeString, MinSec, string.Empty);	
		}
		else if (m_Bar && m_Bar.IsComplete) {
		}
	}

}
