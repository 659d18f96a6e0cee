/*
 * Base class for tweens that animate one property. Initialize stores the panel, the target and the
 * parameters, then turns the subclass's iTween ease type into a tweening method by name. Sample
 * maps elapsed time onto an eased rate from 0 to 1 and passes it to SampleImpl. GetChildren is
 * empty, so these appliers are leaves of the animation tree.
 */
using UnityEngine;
using President.Tweening;
using System.Collections.Generic;
using System.Linq;

namespace President.Views {
	public abstract class AnimationApplier : IAnimationComponent {
		protected Panel m_panel;
		protected Transform m_target;
		protected PanelAnimationParameters m_param;
		protected President.Tweening.TweeningContext.Method m_method;
		protected abstract void SampleImpl(float rate);
		protected abstract iTween.EaseType easeType { get; }
		protected abstract float delay { get; }
		protected abstract float duration { get; }
		float IAnimationComponent.GetDuration() {
			return delay + duration;
		}
		public AnimationApplier Initialize(Panel panel, Transform target, PanelAnimationParameters param) {
			m_panel = panel;
			m_target = target;
			m_param = param;
			// Subclasses read their ease type from m_param, so m_param must be set first.
			// Enum.Parse matches by name, so each ease type name used must also exist in
			// President.Tweening.EaseType.
			m_method = ((President.Tweening.EaseType)System.Enum.Parse(typeof(President.Tweening.EaseType),easeType.ToString())).ToMethod();
			return this;
		}
		public IEnumerable<IAnimationComponent> GetChildren() {
			return Enumerable.Empty<IAnimationComponent>();
		}
		/// <summary>
		/// Example with delay 0.5 and duration 2: time 1.5 eases the raw rate 0.5, any time up to
		/// 0.5 gives 0, and any time from 2.5 on gives 1.
		/// </summary>
		public void Sample(float time) {
			if (time <= delay) SampleImpl(0f);
			else if ((delay + duration) <= time) SampleImpl(1f);
			else SampleImpl(m_method(0f,1f,(time-delay)/(duration)));
		}
	}
}
