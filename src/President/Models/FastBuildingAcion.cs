/*
 * Speeds up a building's running promotion by spending ticket items. FasterPromotion chooses the
 * level-up variant when the promotion is a LevelUpPromotionModel and the general variant
 * otherwise, then executes it. For a manageable user, both variants pay the tickets in
 * PrepareImpl. In ExecuteImpl they add up each ticket's time value multiplied by its count. If
 * that total covers the remaining time, the promotion completes; otherwise it is shortened by the
 * total. On completion they run lottery event panel actions and notify the trackers, and the
 * level-up variant also reports the building to session events in FinishImpl.
 */
namespace President.Models {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using President.Models.Defs;

	[PresidentAction(ActionType.Building_fasterLevelUpWithTicket)]
	public class FasterLevelUpBuildingWithTicketAction : BuildingAction {
		[SerializableField("fastedStartedAt")]
		protected DateTime fastedStartedAt;

		[SerializableField("items", "使用したチケット")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		public FasterLevelUpBuildingWithTicketAction(){}

		public FasterLevelUpBuildingWithTicketAction(BuildingModel building, PriceModel price) : base(building) {
			this.m_items = price.items;
		}

		/// <summary>
		/// Rebuilds the price from the stored ticket list alone, with the three numeric amounts set
		/// to zero.
		/// </summary>
		protected PriceModel price {
			get {
				return new PriceModel(0, 0, 0, m_items);
			}
		}

		public override bool PrepareImpl(UserModel context) {
			if (IsManageable(context)) {
				context.Pay(this.price);
			}
			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel user) {
			var building = this.GetValue(user.buildings);
			var rest = building.promotion.GetRemainingTime(building);
			var fasten = TimeSpan.Zero;

			var startedAt = building.promotion.startedAt;
			bool finished = false;

			foreach (var item in m_items) {
				var ticket = item.Item as TicketItemDef;
				var time = ticket.value;

				// Example: a ticket worth 10 minutes with Count 3 contributes 30 minutes, and the
				// contributions of all items add up in fasten.
				var totalTime = TimeSpan.FromTicks(time.Ticks * item.Count);
				fasten = fasten.Add(totalTime);
			}

			rest = rest.Subtract(fasten);

			// Example: 25 minutes remaining minus 30 minutes of tickets gives minus 5 minutes, so
			// the promotion completes now; with 40 minutes remaining, 10 minutes are left and only
			// the shortening path runs.
			if (rest <= TimeSpan.Zero) {
				using (user.buildings.Modify(building)) {
					building.PromotionComplete(user, 0);
				}
				finished = true;
			} else {
				building.FasterPromotionComplete(user, fasten);
			}

			this.currentSession.SetDirty();
			if (finished) {
				if (IsManageable(user)) {
					// Lottery panel actions run only when the promotion finished here and only for
					// a manageable user.
					foreach (var action in Session.current.LotteryEventPanel().NotNull()) {
						user.Execute(action);
					}
				}

				// Trackers get an empty material sequence here, whereas the promotion variant
				// passes the list returned by the collection's PromotionComplete.
				ManipulateDeck(() => {
					foreach (var tracker in this.currentSession.trackers) {
						tracker.Promote(building, Enumerable.Empty<BuildingModel>());
					}
				});
			}

			// The recorded start is the original start moved earlier by the total ticket time; a
			// promotion started at 12:00 with 30 minutes of tickets records 11:30.
			this.fastedStartedAt = startedAt.Subtract(fasten);

			return true;
		}

		/// <summary>
		/// The building is reported to session events whenever events exist, whether ExecuteImpl
		/// completed the promotion or only shortened it.
		/// </summary>
		public override bool FinishImpl(UserModel user) {
			var building = this.GetValue(user.buildings);
			if (user.session.events != null) {
				user.session.events.PromoteBuilding(building.buildingParam);
			}

			return base.FinishImpl(user);
		}
	}

	[PresidentAction(ActionType.Building_fasterPromoteWithTicket)]
	public class FasterPromotionWithTicketAction : BuildingAction {
		[SerializableField("fastedStartedAt")]
		protected DateTime fastedStartedAt;

		[SerializableField("items", "使用したチケット")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		public FasterPromotionWithTicketAction() {}

		public FasterPromotionWithTicketAction(BuildingModel building, PriceModel price) : base(building) {
			this.m_items = price.items;
		}

		protected PriceModel price {
			get {
				return new PriceModel(0, 0, 0, m_items);
			}
		}

		public override bool PrepareImpl(UserModel context) {
			if (IsManageable(context)) {
				context.Pay(this.price);
			}
			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel user) {
			var model = this.GetValue(user.buildings);
			var rest = model.promotion.GetRemainingTime(model);
			var fasten = TimeSpan.Zero;

			var startedAt = model.promotion.startedAt;
			bool finished = false;
			// Stays null unless the promotion completes below, and it is read by the trackers only
			// on that path.
			List<BuildingModel> materials = null;

			// チケットボーナスを集計
			foreach (var item in m_items) {
				var ticket = item.Item as TicketItemDef;
				var time = ticket.value;

				var totalTime = TimeSpan.FromTicks(time.Ticks * item.Count);
				fasten = fasten.Add(totalTime);
			}

			rest = rest.Subtract(fasten);

			if (rest <= TimeSpan.Zero) {
				// Unlike the level-up variant, completion goes through the building collection,
				// and the list it returns is passed to the trackers.
				materials = user.buildings.PromotionComplete(user, model);
				finished = true;
			} else {
				user.buildings.FasterPromotion(user, model, fasten);
			}

			this.currentSession.SetDirty();

			if (finished) {
				if (IsManageable(user)) {
					foreach (var action in Session.current.LotteryEventPanel().NotNull()) {
						user.Execute(action);
					}
				}

				ManipulateDeck(() => {
					foreach (var tracker in this.currentSession.trackers) {
						tracker.Promote(model, materials);
					}
				});
			}

			this.fastedStartedAt = startedAt.Subtract(fasten);

			return true;
		}

		/// <summary>
		/// Only defers to the base class, so this variant does no session event reporting.
		/// </summary>
		public override bool FinishImpl(UserModel user) {
			return base.FinishImpl(user);
		}
	}
}

namespace Core {
	using System.Collections.Generic;
	using System.Linq;
	using President;
	using President.Models;	

	static class FasterPromotionExtensions {
		/// <summary>
		/// Returns the constructed action rather than Execute's result, typed as PresidentAction
		/// whichever variant was chosen.
		/// </summary>
		public static PresidentAction FasterPromotion(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null) {
			PresidentAction action = null;
			if (model.promotion is LevelUpPromotionModel) {
				action = new FasterLevelUpBuildingWithTicketAction(model, price);
			}
			else {
				action = new FasterPromotionWithTicketAction(model, price);
			}
			user.Execute(action);
			return action;
		}
	}
}
