/*
 * Watches a boolean path and calls OnUp when it changes from false to true and OnDown when it
 * changes from true to false; subclasses override these hooks.
 */
namespace President.Binders
{
	using UnityEngine;
	using System.Collections.Generic;
	
	public abstract class BooleanEventBinder : Binder
	{
		protected BooleanEventBinder()
		{
		}
		
		private bool? m_lastValue;
		
		[SerializeField]
		private string m_targetPath;
		
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
		
		public virtual void OnDown()
		{
		}
		
		public virtual void OnUp()
		{
		}
		
		public override void Refresh()
		{
			var isOn = GetValue<bool>(m_targetPath);
			// m_lastValue starts null, so the first Refresh only records the value and no hook
			// fires for the initial state.
			if (m_lastValue.HasValue && isOn && !m_lastValue.Value)
			{
				OnUp();
			}
			if (m_lastValue.HasValue && !isOn && m_lastValue.Value)
			{
				OnDown();
			}
			m_lastValue = isOn;
		}
	}
}
