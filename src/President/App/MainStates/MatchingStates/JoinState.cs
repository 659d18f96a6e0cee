/*
 * Joins an existing room identified by manager.partyNumber, using the team or individual join call
 * depending on tournament.isTeam. It follows the same Setup, meta and connection steps as creating
 * a room, then stores the match and enters WaitingState.
 */
using MatchMaking = President.Models.Apis.MatchMaking;
using System.Linq;

using President.Networking;
using President.Models;
using President.Models.Apis;
using President.ViewModels;

namespace President.App.MainStates.MatchingStates
{
	public class JoinState : Base
	{
		protected override void EnterImpl() {
			manager.BlockerSetActive(true);

			var deck = Session.current.user.deck;

			ProcessApi(new MatchMaking.Setup(manager.tournament, deck), OnReceiveMeta);
		}

		protected override void LeaveImpl() {
		}

		void OnReceiveMeta(string meta) {
			AcquireMatchingConnection(() => {
				if(manager.tournament.isTeam) {
					ProcessApi(new MatchMaking.JoinTeam(manager.tournament, manager.partyNumber, meta), OnReady);
				} else {
					ProcessApi(new MatchMaking.Join(manager.tournament, manager.partyNumber, meta), OnReady);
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
