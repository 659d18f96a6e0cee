/*
 * Shows a panel prefab, with an optional view model, and returns to InGameState when that panel
 * hides.
 */
using Assets.Game.Scripts.System.UI;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Networking;
using President.ViewModels;
using President.Views;
using System;

namespace President.App.MainStates
{
	public class SimplePanelState : Base
	{
		private Panel m_panel;

		public void Setup<T>(string prefabName, ViewModel vm = null) where T : Panel
		{
			// The panel appears as soon as Setup runs, not when the state is entered, and is
			// always shown as a plain Panel.
			this.m_panel = base.panels.Show<Panel>(prefabName, vm);
			this.m_panel.PanelHided += new System.Action(this.OnClose);
		}

		private void OnClose()
		{
			this.Enter<InGameState>();
		}
	}
}
