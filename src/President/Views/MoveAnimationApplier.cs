/*
 * Moves the target's localPosition from MoveFrom to MoveTo by the eased rate, timed by
 * MoveEaseType, MoveDelay and MoveTime.
 */
using UnityEngine;

namespace President.Views {
	public class MoveAnimationApplier : AnimationApplier {
		protected override void SampleImpl(float rate) {
			m_target.transform.localPosition = Vector3.Lerp(m_param.MoveFrom,m_param.MoveTo,rate);
		}
		protected override iTween.EaseType easeType { get { return m_param.MoveEaseType; } }
		protected override float delay { get { return m_param.MoveDelay; } }
		protected override float duration { get { return m_param.MoveTime; } }
	}
}
