using President.Models;
using President.Models.Defs;

namespace President.App.MainStates
{
	/// <summary>
	/// The player reached a new level: the secretary announces it on the level-up panel, then play
	/// goes on.
	/// </summary>
	public class LevelUpState : PlayingState
	{
		private LevelDef m_level;
		private TalkChara.Character m_character;

		public void Setup(LevelDef level)
		{
			m_level = level;
		}

		protected override void EnterImpl()
		{
			if (m_level == null)
			{
				Close();
				return;
			}

			// The secretary depends on the player's company, as in the tutorial.
			var secretary = Session.current.user.company.id == Constants.ZachGoldCompanyId ? "Lucy" : "Elizabeth_test";
			m_character = TalkChara.Character.Load(secretary);

			var panel = gameUI.ShowPlayerLevelup(m_level, m_character);
			panels.Manage(panel);
			m_basePanel = panel;
			panel.OnRequestClose += () => panel.Hide();
			panel.OnRequestBack += () => panel.Hide();
			panel.PanelHided += Close;
		}

		protected override void LeaveImpl()
		{
			if (m_character != null)
			{
				Destroy(m_character.gameObject);
				m_character = null;
			}
		}

		public override void OnBack()
		{
			if (!ViewPanelsHide())
			{
				Close();
			}
		}

		private void Close()
		{
			if (isActiveState) Enter<InGameState>();
		}
	}
}
