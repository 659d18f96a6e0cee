/*
 * Shows a progress bar at a point between a "from" value and the current value, where m_rate picks
 * how far along it is. The bar is redrawn whenever m_rate changes.
 */
using UnityEngine;

namespace President.Binders
{
	public class ProgressAnimationBinder : ProgressBinder
	{
		[SerializeField]string m_from = "";
		[SerializeField]float m_rate;

		float m_prevRate;

		public override void Refresh()
		{
			// The rate is capped at 1, and Mathf.Lerp also clamps it from below at 0. Example:
			// from 20, current 80 and rate 0.5 give 50.
			var sinRate = Mathf.Min(1,m_rate);
			var fromValue = GetValue<float>(m_from);
			var current = GetValue<float>(m_currentPath);
			var lTerpValue = Mathf.Lerp(fromValue, current, sinRate);
			var max = GetValue<float>(m_maxPath);
			
            if (m_bar)
            {
				m_bar.Total = max;
				m_bar.Current = lTerpValue;
                m_bar.UpdateProgress();
            }
            if (m_tk2dBar)
            {
				// Both tk2d bars get the interpolated value as a fraction of max.
				m_tk2dBar.Value = lTerpValue / max;
            }
			if (m_tk2dVerticalBar)
			{
				m_tk2dVerticalBar.Value = lTerpValue / max;
			}
		}
		
		protected override void UpdateImpl(){
			// Redraws only on frames where the rate changed since the last call. Changes to the
			// bound values alone do not trigger a redraw here.
			if(m_prevRate != m_rate)
			{
				Refresh();
			}
			m_prevRate = m_rate;
		}
	}
}
