/*
 * Asks the player to confirm going to a rival city. Confirming sends an attack-entry request with
 * argument 0; on success it counts one more attack retry and enters the friend-connection visit
 * state with the returned relationship model. Cancelling, like back, returns to the in-game state
 * unless ViewPanelsHide reports true.
 */
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.ViewModels;

namespace President.App.MainStates
{
    public class ConfirmGoToRivalCityState : PlayingState
    {
        protected override void EnterImpl()
        {
			var viewModel = new ConfirmGoToRivalCityViewModel();
            viewModel.OnOk += GoToRivalCity;
			viewModel.OnCancel += OnBack;
			m_basePanel = panels.Show<BasicPanel>(
					"ConfirmGoToRivalCityPanel",
					viewModel
            );
			panels.Manage(m_basePanel);
        }


        void GoToRivalCity()
        {
            var api = new AttackEntry(0);
            ProcessApi<UserRelationshipModel>(
                api,
                m =>
                {
					AttackerController.Current.attackRetryCount++;
                    Enter<VisitFriendConnectionState>(s => s.SetUserModel(m, false, true));
                }
            );
        }
		
		
        public override void OnBack()
        {
            if (!ViewPanelsHide())
				Enter<InGameState>();
        }
    }
}
