/*
 * Requests team multiplayer progress for the session's current multi area on entry and shows the
 * result in a panel. The panel's back request, the view model's close command and any API error
 * all return to InGameState.
 */
using President.Models;
using President.Models.Apis.MultiPlay;
using President.Networking;
using President.ViewModels;

namespace President.App.MainStates
{
	public class ShowProgressTeamMultiState : PlayingState
	{
		private ProgressTeamMultiViewModel m_viewModel;

		protected override void EnterImpl()
		{
			this.RequestResult();
		}

		protected override void LeaveImpl()
		{
		}

		public override void OnBack()
		{
			this.Enter<InGameState>();
		}

		protected void RequestResult()
		{
            this.ProcessApi<FinishTeamMultiModel>(new ProgressTeam(Session.current.multiAreaId), new System.Action<FinishTeamMultiModel>(this.OnGetResult));
		}

        protected void OnGetResult(FinishTeamMultiModel progress)
		{
			this.m_viewModel = new ProgressTeamMultiViewModel(progress);
			BasicPanel basicPanel = this.panels.Show<BasicPanel>("PvPProgressTeamMultiPanel", this.m_viewModel);
			basicPanel.OnRequestBack += new System.Action(this.OnBack);
			this.m_viewModel.OnRequestClose += new Command(this.OnBack);
			this.m_basePanel = basicPanel;
		}

		protected override void HandleError(Error error)
		{
			this.Enter<InGameState>();
		}
	}
}
