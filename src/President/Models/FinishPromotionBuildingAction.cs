/*
 * Completes a building's promotion on the server. The user's building collection finishes the
 * promotion and returns the materials; missions, when present, are told about the building's def.
 * When the version check and IsManageable both pass, each action from the lottery event panel is
 * run on the user. FinishImpl then reports the building's parameters to session events before
 * deferring to the base class.
 */
namespace President.Models
{
	/// <summary>建物の昇格の完了</summary>
	[PresidentAction(ActionType.Building_completePromote), MultiPlayAction(false)]
	public class FinishPromotionBuildingAction : BuildingAction
	{
		public FinishPromotionBuildingAction()
		{
		}

		public FinishPromotionBuildingAction(BuildingModel building)
			: base(building)
		{
		}

		/// <summary>サーバーで実行</summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			// The materials returned here are kept for the tracker loop below, so each tracker
			// receives both the promoted building and these materials.
			var materials = user.buildings.PromotionComplete(user, building);

			if (user.missions != null)
			{
				user.missions.PromoteBuilding(building.def);
			}

			currentSession.SetDirty();

			if (VersionContext.IsCompatibleWith(100) && IsManageable(user))
			{
				foreach (var pact in Session.current.LotteryEventPanel().NotNull())
				{
					user.Execute(pact);
				}
			}

			ManipulateDeck(() =>
			{
				foreach (var tracker in currentSession.trackers)
				{
					tracker.Promote(building, materials);
				}
			});

			return true;
		}

		/// <summary>完了イベント実行</summary>
		public override bool FinishImpl(UserModel user)
		{
			var building = GetValue(user.buildings);

			if (user.session.events != null)
			{
				user.session.events.PromoteBuilding(building.buildingParam);
			}
			return base.FinishImpl(user);
		}
	}
}
