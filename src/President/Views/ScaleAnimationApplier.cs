/*
 * Scales the target's localScale from ScaleFrom to ScaleTo by the eased rate, timed by
 * ScaleEaseType, ScaleDelay and ScaleTime. A rate of 0.5 gives the midpoint.
 */
using UnityEngine;

namespace President.Views {
	public class ScaleAnimationApplier : AnimationApplier {
		protected override void SampleImpl(float rate) {
			m_target.transform.localScale = Vector3.Lerp(m_param.ScaleFrom,m_param.ScaleTo,rate);
		}
		protected override iTween.EaseType easeType { get { return m_param.ScaleEaseType; } }
		protected override float delay { get { return m_param.ScaleDelay; } }
		protected override float duration { get { return m_param.ScaleTime; } }
	}
}
