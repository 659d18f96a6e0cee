/*
 * Activates the first display objects in proportion to the integer at the target path and hides
 * the rest.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Binders
{
	public class DisplayEffectBinder : Binder {
	
		[SerializeField]
		protected string		m_targetPath;
		[SerializeField]
		protected GameObject[]	m_displayObjects;
		[SerializeField]
		protected int			m_stepValue	= 5;
	
		public override IEnumerable<string> GetTargets () {
			yield return m_targetPath;
		}
	
		public override void Refresh () {
			int value	= GetValue<int>(m_targetPath);
	
			// With a step of 5, a value of 11 gives ceil(2.2) = 3 objects shown, and 0 shows none.
			value		= (int)Mathf.Ceil((float)value / (float)m_stepValue);
			value		= Mathf.Min(value, m_displayObjects.Length);
			for (int i = 0; i < m_displayObjects.Length; ++i)
				m_displayObjects[i].SetActive(i < value);
		}
	}
}
