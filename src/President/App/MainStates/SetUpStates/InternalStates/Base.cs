/*
 * Common base for setup internal states: it exposes the manager's panels, the GameUI singleton and
 * an empty OnBack hook.
 */
using Message;
using UnityEngine;

namespace President.App.MainStates.SetUpStates.InternalStates
{
	public class Base : LightWeightState<SetUpState>
	{
		public Panels panels
		{
			get { return manager.panels; }
		}
		protected GameUI gameUI
		{
			get { return GameUI.Instance; }
		}

		protected virtual void OnBack()
		{
		}
	}
}
