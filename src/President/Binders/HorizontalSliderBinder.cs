/*
 * Pushes the float at the target path into this object's HorizontalSlider. When m_maxValue names a
 * second path, the float there becomes the slider's maximum.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Binders
{
	public class HorizontalSliderBinder : Binder {
	
		[SerializeField]
		protected string		m_targetPath;
		[SerializeField]
		protected string		m_maxValue;
	
		private HorizontalSlider	m_slider;
	
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
	
		protected override void AwakeImpl()
		{
			m_slider		= GetComponent<HorizontalSlider>();
		}
	
		public override void Refresh()
		{
			// Without a slider cached in AwakeImpl, a refresh does nothing.
			if (m_slider == null) {
				return;
			}
	
			float		value	= GetValue<float>(m_targetPath);
			m_slider.SetValue(value);
	
			if (string.IsNullOrEmpty(m_maxValue) == false) {
				float		maxValue	= GetValue<float>(m_maxValue);
				m_slider.SetMaxValue(maxValue);
			}
		}
	}
}
