/*
 * Completes a building's level-up promotion. The action finishes the promotion inside a Modify
 * scope and marks the session dirty. When the version context is compatible with 100 and the user
 * is manageable, it runs lottery event panel actions. It then notifies every tracker with no
 * material buildings, and in FinishImpl it reports the building to session events when they exist.
 * The gold variant only adds a gold payment in PrepareImpl.
 */
namespace President.Models {
	using System.Linq;
	using static Buildings;

	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_completeLevelUp)]
	public class FinishLevelUpBuildingAction : BuildingAction {

		public FinishLevelUpBuildingAction() { }
		public FinishLevelUpBuildingAction(BuildingModel building)
			: base(building) {}

		public override bool ExecuteImpl(UserModel user) {
			var building = this.GetValue(user.buildings);
			BuildingModification modification;
			using (modification = user.buildings.Modify(building)) {
				building.PromotionComplete(user, 0);
			}

			this.currentSession.SetDirty();

			// Unlike the ticket speed-ups, lottery panel actions here also require version
			// compatibility, not just manageability.
			if (VersionContext.IsCompatibleWith(100) && IsManageable(user)) {
				foreach(var action in Session.current.LotteryEventPanel().NotNull()) {
					user.Execute(action);
				}
			}

			ManipulateDeck(() => {
				foreach (var tracker in this.currentSession.trackers) {
					tracker.Promote(building, Enumerable.Empty<BuildingModel>());
				}
			});

			return true;
		}

		public override bool FinishImpl(UserModel user) {
			var building = this.GetValue(user.buildings);

			if (user.session.events != null) {
				user.session.events.PromoteBuilding(building.buildingParam);
			}

			return base.FinishImpl(user);
		}
	}

	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_completeLevelUpWithGold)]
	public class FinishLevelUpBuildingWithGoldAction : FinishLevelUpBuildingAction {
		[SerializableField("gold")]
		protected int m_gold;

		public FinishLevelUpBuildingWithGoldAction(){}
		public FinishLevelUpBuildingWithGoldAction(BuildingModel building, int gold)
			: base(building) {
			this.m_gold = gold;
		}

		/// <summary>
		/// For a manageable user, pays m_gold as the second PriceModel amount, then returns true
		/// directly instead of calling the base PrepareImpl.
		/// </summary>
		public override bool PrepareImpl(UserModel user) {
			if (IsManageable(user)) {
				user.Pay(new PriceModel(0, m_gold, 0));
			}
			return true;
		}
	}
}
