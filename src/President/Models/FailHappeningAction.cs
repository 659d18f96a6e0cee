/*
 * Marks a building's happening as failed. The constructor captures the building's current
 * userHappeningId and a newly generated ability hash. For a manageable user, PrepareImpl deducts
 * development points equal to that happening's fail penalty. ExecuteImpl acts only if the session
 * still indexes the id: it emits TROUBLE_END and records the failure on the building inside a
 * Modify scope.
 */
namespace President.Models {
	using System.Linq;
	using UnityEngine;

	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Happening_failed)]
	public class FailHappeningAction : BuildingAction {
		[SerializableField("userHappeningId")]
		int m_happening;

		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public FailHappeningAction(){}

		public FailHappeningAction(BuildingModel building) : base(building) {
			this.m_happening = building.happening.userHappeningId;
			// The hash is generated once here and kept in a serialized field, so every execution
			// of this action passes the same value to FailedHappening.
			this.m_abilityHash = HashGenerator.defaultGenerator.Generate();
		}

		public override bool PrepareImpl(UserModel user) {
			if (IsManageable(user)) {
				var happening = this.currentSession.happenings.Where(x => x.userHappeningId == m_happening).FirstOrDefault();
				if (happening != null) {
					this.LoseDevelopmentPoint(user, happening.GetFailPenalty());
				}
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user) {
			// If the happening is no longer indexed, the building is left unchanged, but the
			// session is still marked dirty.
			if (currentSession.happenings.userIdHappenings.ContainsKey(m_happening)) {
				BuildingModel building = this.GetValue(user.buildings);
				user.Emit(UserModel.EventType.TROUBLE_END, building);
				using (user.buildings.Modify(building)) {
					building.FailedHappening(time, m_abilityHash);
				}
			}

			this.currentSession.SetDirty();
			return true;
		}
	}
}

namespace Core {
	using President;
	using President.Models;	

	static class FailHappeningExtensions {
		public static FailHappeningAction FailHappening(this IHasUserExecutor user, BuildingModel building) {
			var action = new FailHappeningAction(building);
			return user.Execute(action);
		}
	}
}
