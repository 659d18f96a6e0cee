/*
 * Shows the login bonus, but handles a login error first: a critical error reboots, and any other
 * error goes straight to InGameState. A missing bonus also goes straight to InGameState. Once the
 * bonus panel hides, play continues in InGameState.
 */
using President.Models;

namespace President.App.MainStates
{
	/// <summary>
	/// Entered after a single-play login: shows the day's login bonus, then plays on.
	/// </summary>
	public class LoginBonusState : Base
	{
		private LoginBonusModel m_loginBonus;
		private Error m_error;

		public void Setup(LoginBonusModel loginBonus, Error error)
		{
			m_loginBonus = loginBonus;
			m_error = error;
		}

		protected override void EnterImpl()
		{
			if (m_error != null && m_error.hasError)
			{
				ProcessError(m_error, e => {
					if (e.hasCriticalError) manager.Reboot();
					else Enter<InGameState>();
				});
				return;
			}

			if (m_loginBonus == null || m_loginBonus.bonus == null)
			{
				Enter<InGameState>();
				return;
			}

			var panel = gameUI.ShowLoginBonus(m_loginBonus);
			panels.Manage(panel);
			m_basePanel = panel;
			panel.PanelHided += () => { if (isActiveState) Enter<InGameState>(); };
		}

		/// <summary>
		/// The back button is ignored in this state.
		/// </summary>
		public override void OnBack()
		{
		}
	}
}
