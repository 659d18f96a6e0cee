/*
 * Replays this object's animation from time zero whenever the integer at the target path exceeds
 * the value seen on the previous refresh.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Binders
{
	public class CountupAnimationBinder : Binder {
	
		[SerializeField]
		protected string	m_targetPath;
	
		/// <summary>
		/// Starts at 0, so a first positive value already plays the animation.
		/// </summary>
		private int			m_lastValue;
	
		public override IEnumerable<string> GetTargets () {
			yield return m_targetPath;
		}
	
		public override void Refresh () {
	
			int value	= GetValue<int>(m_targetPath);
	
			if (value > m_lastValue) {
	
				gameObject.animation[gameObject.animation.clip.name].time = 0;
				gameObject.animation.Play();
			}
	
			m_lastValue = value;
		}
	}
}
