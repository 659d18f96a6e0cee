/*
 * On entry, releases multiplayer, stops polling, clears the session calculators and shows an
 * alert. Confirming the alert or leaving the state reloads the "main" scene.
 */
using Assets.Game.Scripts.System.UI;
using President.Grid;
using President.Models;
using President.Networking;
using President.ViewModels;
using UnityEngine;

namespace President.App.MainStates
{
	public class SoftSleepState : Base
	{
		/// <summary>
		/// Set by the first TryReboot call, so the alert callback and LeaveImpl load the scene only
		/// once between them.
		/// </summary>
		private bool m_rebooted;

		protected override void EnterImpl()
		{
            Panel alert = GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.SOFT_SLEEP_CONFIRM), delegate
            {
                this.TryReboot();
            });
            this.panels.Manage(alert);
			SingletonBehaviour<MultiPlayManager>.Instance.Release();
			SingletonBehaviour<PollingController>.Instance.StopPolling();
			Session.current.ClearCalculators();
		}

		protected override void LeaveImpl()
		{
			this.TryReboot();
		}

		private void TryReboot()
		{
			if (this.m_rebooted)
			{
				return;
			}
			this.m_rebooted = true;
			Application.LoadLevel("main");
		}
	}
}
