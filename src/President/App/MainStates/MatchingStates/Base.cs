/*
 * Common base for matching sub-states. It gives them the owning MatchingState's sub-machine, the
 * MultiPlayManager singleton, and API and matchmaking-connection helpers that forward to the
 * manager. Leave hides the panels the state tracked. By default, OnBack lets back leave
 * matchmaking, and CanProcessMsg keeps queued messages waiting.
 */
using System;

using President.Networking;
using President.Models.Apis;

namespace President.App.MainStates.MatchingStates
{
	[DestroyableState]
	public class
		Base : State<MatchingState>
	{
		protected Panels panels = new Panels();

		/// <summary>
		/// The machine of the matching's sub-states, to move on to the next one.
		/// </summary>
		protected StateManager<MatchingState> state { get { return Core.StateMachineExtensions.State(manager); } }

		protected MultiPlayManager
			multi { get { return SingletonBehaviour<MultiPlayManager>.Instance; } }

		protected void ProcessApi<T>(Api<T> api, Action<T> callback) {
			manager.ProcessApi(api, callback);
		}

		public override void Leave() {
			panels.Hide();
			base.Leave();
		}
		
		public virtual bool OnBack() {
			return true;
		}

		protected void AcquireMatchingConnection(Action callback) {
			manager.AcquireWebSocketConnection(MultiPlayManager.Usage.MATCHMAKE, callback);
		}

		/// <summary>
		/// Override to return true in states that must react to matching-complete or refresh
		/// messages.
		/// </summary>
		public virtual bool CanProcessMsg() {
			return false;
		}
	}
}
