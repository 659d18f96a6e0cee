using President.Models;
using President.ViewModels;

namespace President.App.MainStates
{
	/// <summary>
	/// Shows the information window of a building in the city, then returns to the game.
	/// </summary>
	public class InfoWindowState : PlayingState
	{
		private UserModel m_user;
		private Grid.Building m_building;

		public void Setup(UserModel user, Grid.Building building)
		{
			m_user = user;
			m_building = building;
		}

		protected override void EnterImpl()
		{
			var viewModel = new InfoWindowViewModel(m_user, m_building);
			var panel = panels.Show<BasicPanel>("InfoWindowPanel", viewModel);
			m_basePanel = panel;
			panel.OnRequestClose += () => panel.Hide();
			panel.OnRequestBack += () => panel.Hide();
			panel.PanelHided += Close;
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
