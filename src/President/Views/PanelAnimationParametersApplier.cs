/*
 * Builds and plays panel show and hide animations as a tree of IAnimationComponent nodes.
 * PanelAnimationApplier holds up to two PanelAnimationParametersApplier nodes, one for the
 * Background and one for the Foreground. Each of these holds one leaf applier per enabled
 * property. Both inner node types report zero duration, so GetTotalDuration equals the longest
 * delay plus duration among the leaves. Sample passes the same elapsed time down to every leaf.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace President.Views {
	public class PanelAnimationParametersApplier : IAnimationComponent {
		Panel m_panel;
		Transform m_target;
		List<IAnimationComponent> m_children = new List<IAnimationComponent>();
		/// <summary>
		/// Only enabled properties get a leaf. With none enabled, this node has no children and
		/// adds nothing to the total length.
		/// </summary>
		public PanelAnimationParametersApplier(Panel panel, Transform target, PanelAnimationParameters param) {
			m_panel = panel;
			m_target = target;
			if (param.EnableColor) {
				m_children.Add(
					new ColorAnimationApplier().Initialize(m_panel, m_target, param));
			}
			if (param.EnableMove) {
				m_children.Add(
					new MoveAnimationApplier().Initialize(m_panel, m_target, param));
			}
			if (param.EnableScale) {
				m_children.Add(
					new ScaleAnimationApplier().Initialize(m_panel, m_target, param));
			}
			if (param.EnableRotation) {
				m_children.Add(
					new RotationAnimationApplier().Initialize(m_panel, m_target, param));
			}
		}
		float IAnimationComponent.GetDuration() {
			return 0f;
		}
		IEnumerable<IAnimationComponent> IAnimationComponent.GetChildren() {
			return m_children;
		}
		public void Sample(float time) {
			m_children.ForEach(x => x.Sample(time));
		}
	}
	/// <summary>
	/// Plays a panel's show or hide animation: the Background parameters on the panel's Background,
	/// the Foreground parameters on its Foreground, side by side, then calls onComplete.
	/// </summary>
	public class PanelAnimationApplier : IAnimationComponent {
		Action m_onComplete;
		List<IAnimationComponent> m_children = new List<IAnimationComponent>();
		/// <summary>
		/// A null animation, a missing Background or Foreground object, or missing parameters each
		/// leave that child out.
		/// </summary>
		public PanelAnimationApplier(Panel panel, PanelAnimation animation, Action onComplete) {
			m_onComplete = onComplete;
			if (animation != null) {
				if (panel.Background && animation.Background != null) {
					m_children.Add(new PanelAnimationParametersApplier(panel, panel.Background.transform, animation.Background));
				}
				if (panel.Foreground && animation.Foreground != null) {
					m_children.Add(new PanelAnimationParametersApplier(panel, panel.Foreground.transform, animation.Foreground));
				}
			}
		}
		float IAnimationComponent.GetDuration() {
			return 0f;
		}
		IEnumerable<IAnimationComponent> IAnimationComponent.GetChildren() {
			return m_children;
		}
		public void Sample(float time) {
			m_children.ForEach(x => x.Sample(time));
		}
		public IEnumerator Play() {
			// Example: color with delay 0.2 and time 0.3, plus move with delay 0 and time 0.4,
			// gives a total of 0.5.
			var total = this.GetTotalDuration();
			var time = 0f;
			// Each step samples before advancing, so the first frame shows time 0. With no
			// children the total is 0, so the loop is skipped and Play completes without yielding.
			// Time advances by the scaled Time.deltaTime of each frame.
			while (time < total) {
				Sample(time);
				yield return null;
				time += Time.deltaTime;
			}
			// Sampling at exactly the total drives every leaf to rate 1, even if the last frame
			// went past the end.
			Sample(total);
			// onComplete is optional and runs only after the end state has been applied.
			if (m_onComplete != null) {
				m_onComplete();
			}
		}
	}
}
