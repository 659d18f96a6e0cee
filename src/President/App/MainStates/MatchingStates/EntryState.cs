/*
 * Enters automatic matchmaking. It sends Setup to get the meta string, acquires the matchmaking
 * connection and calls Start. On the result it closes the event balloon, which must already be
 * shown, unblocks input, stores the match and waits.
 */
using MatchMaking = President.Models.Apis.MatchMaking;
using President.Networking;
using President.Models;
using President.Models.Apis;
using President.ViewModels;

namespace President.App.MainStates.MatchingStates
{
	public class EntryState : Base
	{
		protected override void EnterImpl() {
			manager.BlockerSetActive(true);

			var deck = Session.current.user.deck;

			ProcessApi(new MatchMaking.Setup(manager.tournament, deck), OnReceiveMeta);
		}

		void OnReceiveMeta(string meta) {
			AcquireMatchingConnection(() => {
				ProcessApi(new MatchMaking.Start(manager.tournament, meta), OnReady);
			});
		}

		void OnReady(MatchMakingModel model) {
			// 入室完了！
			manager.CloseEventBalloon();
			manager.BlockerSetActive(false);
			manager.match = model;
			state.Enter<WaitingState>();
		}
	}
}
