/*
 * Turns a reserved happening into an active one on a building. PrepareImpl finds the reservation
 * by id and locks both it and the building, and fails if the reservation is gone. ExecuteImpl
 * builds a BuildingHappeningModel from the reservation's happening, the current time, the id, the
 * building hash, the stored attack value and the rewards. It starts that model on the building
 * inside a Modify scope, checks CreateHappeningCondition missions for the happening type, and
 * removes the reservation.
 */
namespace President.Models {
	using System;
	using System.Linq;
	using UnityEngine;

	[FriendSocialActionAttibute(false)]
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Happening_create)]
	public class StartHappeningAction : BuildingAction {
		[SerializableField("userHappeningId")]
		int m_happening;

		[SerializableField("attackValue")]
		protected int m_attackValue;

		public StartHappeningAction(){}

		public StartHappeningAction(BuildingModel building, HappeningReservedModel happening)
			: base(building) {
			this.m_happening = happening.userHappeningId;
		}

		public override bool PrepareImpl(UserModel user) {
			var happening = currentSession.reservedHappenings.Where(x => x.userHappeningId == m_happening).FirstOrDefault();
			if (happening != null) {
				this.Lock(happening);
				var building = this.GetValue(user.buildings);
				this.Lock(building);
				return true;
			}
			return false;
		}

		public override bool ExecuteImpl(UserModel user) {
			var buildingModel = this.GetValue(user.buildings);
			var happening = currentSession.reservedHappenings.Where(x => x.userHappeningId == m_happening).FirstOrDefault();

			if (happening != null) {
				using (user.buildings.Modify(buildingModel)) {
					buildingModel.StartHappening(new BuildingHappeningModel(happening.happening, President.TimeProvider.time, happening.userHappeningId, buildingModel.hash, this.m_attackValue, happening.rewards, happening.friendReward));
				}

				// Mission checks are skipped for users without missions.
				if (user.missions != null) {
					user.missions.CheckCondition<CreateHappeningCondition>(happening.happening.happeningDef.type);
				}

				currentSession.reservedHappenings.Remove(happening);
			}

			// The area's happenedAt and the TROUBLE_START event are applied even when no
			// reservation was found.
			user.area.happenedAt = President.TimeProvider.time;
			user.Emit(UserModel.EventType.TROUBLE_START, buildingModel);

			this.currentSession.SetDirty();
			return true;
		}
	}
}

namespace Core {
	using President;
	using President.Models;	

	static class StartTroubleExtensions {
		public static StartHappeningAction StartTrouble(this IHasUserExecutor user, BuildingModel model, HappeningReservedModel reserve) {
			var action = new StartHappeningAction(model, reserve);
			return user.Execute(action);
		}
	}
}
