/*
 * Picks the starting point from the server's multiplay status, which it also stores in the
 * session. NONE opens tournament selection. MATCHING and NUMBER_MATCHING reconnect, refresh and
 * restore the match and tournament before waiting. PLAYING, END and REWARD resume the multi area;
 * any other value stays here.
 */
using MatchMaking = President.Models.Apis.MatchMaking;
using President.Networking;
using President.Models;
using President.Models.Apis;

namespace President.App.MainStates.MatchingStates
{
	public class InitialState : Base
	{
		TournamentStatusType m_setting;

		protected override void EnterImpl() {
			GetStatus();
		}

		void GetStatus() {
			ProcessApi(new GetMultiPlayStatus(), (model) => {
				m_setting = model.type;
				Session.current.multi = model;
				Forward();
			});
		}

		void Forward() {
			switch(m_setting) {
				case TournamentStatusType.NONE:
					state.Enter<TournamentSelectState>();
					break;
				case TournamentStatusType.MATCHING:
				case TournamentStatusType.NUMBER_MATCHING:
					AcquireMatchingConnection(() => {
						ProcessApi(new MatchMaking.Refresh(), (model) => {
							manager.match = model;
							// The tournament comes from the refreshed match because no selection
							// was made in this session.
							manager.SetTournament(model.tournament);
							state.Enter<WaitingState>();
						});
					});
					break;
				case TournamentStatusType.PLAYING:
				case TournamentStatusType.END:
				case TournamentStatusType.REWARD:
					RestartMulti();
				break;
			}
		}

		void RestartMulti() {
			ProcessApi(new GetMultiArea(), (model) => {
				Enter<StartingMultiPlayState>(s => {
					s.Setup(model);
				});
			});
		}
	}
}
