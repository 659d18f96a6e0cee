/*
 * Looks up bet multi areas for the selected building while the game UI is locked, and LeaveImpl
 * unlocks it. With no ids it returns to InGameState; otherwise it enters BetMultiLoginState with
 * one id picked by UnityUtils.Choose.
 */
using UnityEngine;

using President.Models;
using President.Models.Apis;

using President.Grid;
using President.Tutorial;

namespace President.App.MainStates
{
	public class BetMultiSelectState : PlayingState
	{
		BuildingModel m_model;

		public BetMultiSelectState()
		{
		}

		public void Setup(BuildingModel building)
		{
			m_model = building;
		}

		protected override void EnterImpl()
		{
			GameUI.Instance.Lock();

			ProcessApi(new ListBetMulti(m_model), HandleResponse);
		}

		void HandleResponse(ListBetMulti.Response r)
		{
			if (r.ids.IsNullOrEmpty()) {
				Enter<InGameState>();
				return;
			}

			this.Enter<BetMultiLoginState>(s => {
				s.Setup(UnityUtils.Choose(r.ids, null));
			});
		}

		protected override void LeaveImpl()
		{
			GameUI.Instance.Unlock();
		}
	}
}
