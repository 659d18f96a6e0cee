using UnityEngine;
using System.Collections.Generic;

namespace President.Views {
	/// <summary>
	/// Holds one applier per enabled channel and plays them in parallel.
	/// </summary>
	public class PanelAnimationParametersApplier : IAnimationComponent {
		Panel m_panel;
		Transform m_target;
		List<IAnimationComponent> m_children = new List<IAnimationComponent>();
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
		/// <summary>
		/// Zero so that GetTotalDuration reports the longest child.
		/// </summary>
		float IAnimationComponent.GetDuration() {
			return 0f;
		}
		IEnumerable<IAnimationComponent> IAnimationComponent.GetChildren() {
			return m_children;
		}
		public void Sample(float time) {
			// Every child gets the same absolute time and applies its own delay.
			m_children.ForEach(x => x.Sample(time));
		}
	}
}
