/*
 * Binds a current value and a maximum to whichever progress bar components are on this object. A
 * ProgressBar gets both numbers, and the tk2d bars get their ratio.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Binders
{
	public class ProgressBinder : Binder
	{
		#region Serialize Fields
		
		[SerializeField] protected string m_currentPath;
		[SerializeField] protected string m_maxPath;
		
		#endregion
		
		#region Private Member
		
		protected ProgressBar m_bar;
		protected tk2dUIProgressBar m_tk2dBar;
		protected tk2dUIVerticalProgressBar m_tk2dVerticalBar;
		
		#endregion
		
		#region implemnts Binder abstract
		
		/// <summary>
		/// Both paths are listed, so a change to either one can lead to a refresh.
		/// </summary>
		public override IEnumerable<string> GetTargets()
		{
			yield return m_currentPath;
			yield return m_maxPath;
		}
		
		protected override void AwakeImpl()
		{
			m_bar = GetComponent<ProgressBar>();
			m_tk2dBar = GetComponent<tk2dUIProgressBar>();
			m_tk2dVerticalBar = GetComponent<tk2dUIVerticalProgressBar>();
		}

		public override void Refresh()
		{
			var cur = GetValue<float>(m_currentPath);
			var max = GetValue<float>(m_maxPath);
			
			if(m_bar)
			{
				m_bar.Total = max;
				m_bar.Current = cur;
				// When m_periodic is set, UpdateProgress is called with no argument. Otherwise the
				// empty comp method is passed to it.
				if(m_periodic)
				{
					m_bar.UpdateProgress();
				}
				else
				{
					m_bar.UpdateProgress(comp);
				}
					
			}
			
			if(m_tk2dBar)
			{
				// Example: current 50 and max 200 give 0.25.
				m_tk2dBar.Value = cur / max;
			}
			
			if(m_tk2dVerticalBar)
			{
				m_tk2dVerticalBar.Value = cur / max;
			}
		}
		
		#endregion

		/// <summary>
		/// Does nothing. It exists only as the argument passed to UpdateProgress.
		/// </summary>
		private void comp()
		{
		}
	}
}
