/*
 * Turns a click on a Button or ButtonToggle on the same object into a context command, passing the
 * value found at m_targetPath as its argument.
 */
namespace President.Binders
{
	using UnityEngine;
	using System.Collections.Generic;
	
	public class BindingDataCommander : Binder
	{
		[SerializeField]
		private string m_targetPath;
		
		[SerializeField]
		protected string m_command;
		
		protected override void AwakeImpl()
		{
			// Periodic refresh is forced off because this binder has nothing to refresh.
			m_periodic = false;
			
			var dt = GetComponent<Button>();
			if (dt != null)
			{
				dt.Method = string.Empty;
				dt.IsCommand = true;
				dt.OnClicked += InvokeWithBindingData;
			}
			var dtToggle = GetComponent<ButtonToggle>();
			if (dtToggle != null)
			{
				dtToggle.Method = string.Empty;
				dtToggle.IsCommand = true;
				dtToggle.OnClicked += InvokeWithBindingData;
			}
		}
		
		private void InvokeWithBindingData()
		{
			// The argument is read when the click happens, through the context cache, rather than
			// being stored from an earlier refresh.
			m_context.Invoke(m_command, GetValue(m_targetPath));
		}
		
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
	}
}
