/*
 * Lets a friend reduce a happening on a building. The constructor records the building's happening
 * id, the configured friend support damage and a tap count. PrepareImpl refuses when the happening
 * is missing or already locked, and otherwise locks it. ExecuteImpl damages the happening by the
 * configured damage times the count. For the session's current user, it also adds the taps and
 * requests a star at the building's grid instance for each reward returned.
 */
namespace President.Models {
	using Core;
	using President.Grid;
	using President.Models.Defs;

	[FriendSocialActionAttibute(false)]
	[NotSequencial]
	[PresidentAction(ActionType.Happening_friendSupport)]
	public class FriendRescueHappeningAction : BasicAction<BuildingModel> {
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;

		[SerializableField("reduceValue")]
		protected int m_reduceValue;

		[SerializableField("reduceCount")]
		protected int m_reduceCount;

		public FriendRescueHappeningAction() {}

		public FriendRescueHappeningAction(BuildingModel building, int count)
			: base(building) {
			m_userHappeningId = building.happening.userHappeningId;
			this.m_reduceValue = ConstantsDef.Instance.friendSupportDamage;
			this.m_reduceCount = count;
		}

		public override bool PrepareImpl(UserModel user) {
			var building = GetValue(this.currentSession.self.buildings);
			var happening = building.happening;

			if (happening == null || happening.IsLocked()) {
				return false;
			}

			this.Lock(happening);
			return true;
		}

		public override bool ExecuteImpl(UserModel user) {
			var building = GetValue(this.currentSession.self.buildings);

			// The happening may be gone by execution time; that case succeeds without changing
			// anything.
			if (building == null || !building.hasHappening)
				return true;

			// Example: a configured damage of 5 with a count of 3 removes 15 from the happening.
			building.happening.Damage(ConstantsDef.Instance.friendSupportDamage * this.m_reduceCount);

			// Taps and rewards are only counted when the acting user is the session's current
			// user; other users only apply the damage.
			if (user.IsSameUser(this.currentSession.user)) {
				var happening = building.happening;
				var rewards = happening.AddTapCountAndGetWewards(m_reduceCount);
				if (rewards.Count > 0) {
					var instance = GridFacade.Instance.Retrieve(building);
					foreach (var reward in rewards)
						reward.RequestStar(instance.transform);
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

	static class SupportHappeningExtensions {
		public static FriendRescueHappeningAction SupportHappening(this IHasUserExecutor user, BuildingModel model, int count) {
			var action = new FriendRescueHappeningAction(model, count);
			return user.Execute(action);
		}
	}
}
