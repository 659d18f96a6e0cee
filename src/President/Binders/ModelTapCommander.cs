/*
 * Turns taps on a sibling ModelRotater into a command sent to the binding context together with
 * the bound value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President.Binders
{
	public class ModelTapCommander : Binder
	{
		#region SerializeField
		[SerializeField]
		private string m_targetPath;
		[SerializeField]
		protected string m_command;
		#endregion

		protected override void AwakeImpl()
		{
			m_periodic = false;
			var rot = GetComponent<ModelRotater>();
			// Without a ModelRotater nothing is subscribed, so the command is never sent.
			if( rot != null )
			{
				rot.OnTapped += InvokeWithBindingData;
			}
		}

		void InvokeWithBindingData()
		{
			m_context.Invoke( m_command, GetValue( m_targetPath ) );
		}

		#region Overrides to MonoBehaviourScript
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
		#endregion

	}
}
