/*
 * Tweens a color from ColorFrom to ColorTo, timed by ColorEaseType, ColorDelay and ColorTime.
 */
using UnityEngine;

namespace President.Views {
	public class ColorAnimationApplier : AnimationApplier {
		protected override void SampleImpl(float rate) {
			var color = Color.Lerp(m_param.ColorFrom,m_param.ColorTo,rate);
			// If the panel has a ColorManager, the color goes to it. Otherwise the Panel on the
			// target's parent is asked to SetGlobalColor for the target.
			if (m_panel.ColorManager) {
				m_panel.ColorManager.color = color;
			} else {
				m_target.transform.parent.GetComponent<Panel>().SetGlobalColor(m_target,color);
			}
		}
		protected override iTween.EaseType easeType { get { return m_param.ColorEaseType; } }
		protected override float delay { get { return m_param.ColorDelay; } }
		protected override float duration { get { return m_param.ColorTime; } }
	}
}
