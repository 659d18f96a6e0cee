/*
 * Building model events drive one lazily created bar. BUYOUT fetches the latest buyout model and
 * starts the bar, and while the bar is active Update measures the time since the start against the
 * buyout's whole span. BUYOUTCOMPLETED clears that model, so the bar stops advancing. Cancel and
 * opposed events, and releasing the handler, go through Hide, which ends the bar's buyout display
 * before deactivating it.
 */
using System;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Shows a buyout on its target: the buyout bar counting down to its completion while it runs;
	/// at its completion the buyer sees the buyout's result panel, the others the bar's word on it.
	/// </summary>
	public class BuyoutController : BuildingHandler
	{
		[Serializable]
		public class Params
		{
			public BuyoutBar buyoutBar;
		}

		private PrefabHolder<BuyoutBar> m_bar;

		private PrefabHolder<BuyoutBar> bar
		{
			get
			{
				// The bar is made on first use under the balloon root, so it disappears with the
				// balloons while BalloonController's lock is held.
				return m_bar ?? (m_bar = new PrefabHolder<BuyoutBar>(parameters.buyoutController.buyoutBar, instance => {
					instance.transform.parent = building.balloonRoot;
					instance.transform.localPosition = new Vector3(0.0f, 50.0f, -1000.0f);
				}));
			}
		}

		private BuyoutBuildingModel m_buyout;

		/// <summary>
		/// The buyout's start and completion may come in one frame with other events.
		/// </summary>
		public override bool DispatchMultiple()
		{
			return true;
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			switch (evt.type)
			{
			case BuildingModel.EventType.BUYOUT:
				StartBuyout(evt.GetParameter<BuildingModel.BuyoutEventArgs>());
				break;
			case BuildingModel.EventType.BUYOUTCOMPLETED:
				CompleteBuyout(evt.GetParameter<BuildingModel.BuyoutEventArgs>());
				break;
			case BuildingModel.EventType.BUYOUT_CANCEL:
			case BuildingModel.EventType.BUYOUT_OPPOSED:
				Hide();
				break;
			}
		}

		void StartBuyout(BuildingModel.BuyoutEventArgs args)
		{
			// With no buyout model, the method returns before touching the bar, so the bar stays
			// as it was.
			m_buyout = Session.current.buyouts.GetLatestBuyoutModel(buildingModel);
			if (m_buyout == null)
			{
				return;
			}
			var buyer = args.buyoutUser.GetValue(facade.session);
			bar.SetActive(true);
			// SEND_BUYOUT when the logged-in user is the buyer, RECV_BUYOUT otherwise.
			bar.instance.type = args.buyoutUser.IsSameUser(facade.loginUser) ? BuildingBar.ProgresType.SEND_BUYOUT : BuildingBar.ProgresType.RECV_BUYOUT;
			bar.instance.Reset();
			// A buyer that cannot be resolved plays in white.
			bar.instance.PlayBuyout(buyer != null ? buyer.buildingColor.color : Color.white);
		}

		void Update()
		{
			if (m_buyout == null || m_bar == null || !m_bar.isActive)
			{
				return;
			}
			// Example: a buyout lasting five minutes gives a Total of 300, and two minutes after
			// its start Current is 120.
			bar.instance.Progress.Total = (m_buyout.completedAt - m_buyout.startedAt).TotalSeconds;
			bar.instance.Progress.Current = (TimeProvider.time - m_buyout.startedAt).TotalSeconds;
		}

		void CompleteBuyout(BuildingModel.BuyoutEventArgs args)
		{
			m_buyout = null;
			if (args.buyoutUser.IsSameUser(facade.loginUser))
			{
				Hide();
				GameUI.Instance.ShowBuyoutResult(new ViewModels.BuyoutViewModel(buildingModel), args.isBuyout);
				return;
			}
			bar.SetActive(true);
			bar.instance.EndBuyout();
			bar.instance.Buyout(args.isBuyout);
		}

		public void Hide()
		{
			m_buyout = null;
			if (m_bar != null && m_bar.isActive)
			{
				m_bar.instance.EndBuyout();
				m_bar.SetActive(false);
			}
		}

		protected override void OnReleaseImpl()
		{
			Hide();
		}
	}
}
