using President.Models;
using President.Models.Apis;
using President.ViewModels;

namespace President.App.MainStates
{
	/// <summary>
	/// The betting city: the player picks a team and a stake on the bet view; the bet is sent and
	/// the player returns to their own city.
	/// </summary>
	public class BetMultiState : PlayingState
	{
		private BetViewModel m_viewModel;

		protected override void EnterImpl()
		{
			var login = manager.currentLoginModel as BetMultiLoginModel;
			m_viewModel = new BetViewModel(login.betInfo, login.user);
			m_viewModel.OnBet += OnBet;
			gameViewModel.bet = m_viewModel;
			gameUI.BetView();
		}

		protected override void LeaveImpl()
		{
			if (m_viewModel != null)
			{
				m_viewModel.OnBet -= OnBet;
				m_viewModel = null;
			}
			if (gameUI)
			{
				gameViewModel.bet = null;
				gameUI.View();
			}
		}

		private void OnBet()
		{
			ProcessApi(new Bet(Session.current.multiAreaId, m_viewModel.selectedTeam, m_viewModel.coinsBetInt), (None result) => {
				GoToSingle();
			});
		}

		public override void OnBack()
		{
			if (m_viewModel != null && !m_viewModel.isSelectingTeam)
			{
				m_viewModel.OnBack();
				return;
			}
			Enter<ConfirmReturnToSingleState>();
		}
	}
}
