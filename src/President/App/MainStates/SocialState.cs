/*
 * Shows the travel choose panel and returns to InGameState when its OK command fires, or when back
 * is pressed and ViewPanelsHide returns false.
 */
using President.Models.Apis;
using President.ViewModels;
namespace President.App.MainStates
{
	public class SocialState : PlayingState
	{
		private TravelChooseViewModel m_viewModel;

		protected override void EnterImpl()
		{
			this.m_viewModel = new TravelChooseViewModel();
			this.m_viewModel.OnOk += new Command(this.Close);
			this.m_viewModel.OnChooseSex += new Command(this.ShowChooseSexPanel);
			this.m_basePanel = this.panels.Show<PanelChoose>("TravelChoosePanel", this.m_viewModel);
		}

		public override void OnBack()
		{
			if (!base.ViewPanelsHide())
			{
				this.Close();
			}
		}

		private void ShowChooseSexPanel()
		{
		}

		private void Close()
		{
			this.Enter<InGameState>();
		}
	}
}
