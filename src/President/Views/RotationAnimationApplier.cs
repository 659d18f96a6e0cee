/*
 * Supplies RotationEaseType, RotationDelay and RotationTime, so an enabled rotation counts toward
 * the panel animation's total length.
 */
using UnityEngine;

namespace President.Views {
	public class RotationAnimationApplier : AnimationApplier {
		protected override void SampleImpl(float rate) {
		}
		protected override iTween.EaseType easeType { get { return m_param.RotationEaseType; } }
		protected override float delay { get { return m_param.RotationDelay; } }
		protected override float duration { get { return m_param.RotationTime; } }
	}
}
