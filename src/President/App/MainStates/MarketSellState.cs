using President.Models;
using President.ViewModels;

namespace President.App.MainStates
{
	/// <summary>
	/// The market of a building: sells the player's items, then returns to the game.
	/// </summary>
	public class MarketSellState : PlayingState
	{
		private BuildingModel m_build;

		public void Setup(BuildingModel build)
		{
			m_build = build;
		}

		protected override void EnterImpl()
		{
			var viewModel = new MarketViewModel(facade.currentUser, m_build);
			viewModel.OnRequestClose += Close;
			viewModel.OnRequestBack += Close;
			m_basePanel = panels.Show<BasicPanel>("MarketPanel", viewModel);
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
