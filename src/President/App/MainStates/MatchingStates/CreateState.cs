/*
 * Creates a new match room. It blocks input and sends Setup with the tournament and the user's
 * deck to get a meta string. It then acquires the matchmaking connection and creates a team or
 * individual room depending on tournament.isTeam. The result is stored as the match before
 * WaitingState is entered.
 */
using MatchMaking = President.Models.Apis.MatchMaking;
using President.Networking;
using President.Models;
using President.Models.Apis;
using President.ViewModels;

namespace President.App.MainStates.MatchingStates
{
	public class CreateState : Base
	{
		protected override void EnterImpl() {
			manager.BlockerSetActive(true);

			var deck = Session.current.user.deck;

			ProcessApi(new MatchMaking.Setup(manager.tournament, deck), OnReceiveMeta);
		}

		void OnReceiveMeta(string meta) {
			AcquireMatchingConnection(() => {
				if(manager.tournament.isTeam) {
					ProcessApi(new MatchMaking.CreateTeam(manager.tournament, meta), OnReady);
				} else {
					ProcessApi(new MatchMaking.Create(manager.tournament, meta), OnReady);
				}
			});
		}

		void OnReady(MatchMakingModel model) {
			// 入室完了！
			manager.BlockerSetActive(false);
			manager.match = model;
			state.Enter<WaitingState>();
		}
	}
}
