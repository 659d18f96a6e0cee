/*
 * Prevents a reserved happening before it starts. Both phases look up the reservation by the
 * stored id. PrepareImpl locks the reservation and grants its dynamic rewards, and fails if it is
 * gone. ExecuteImpl removes it from the reserved list and increments the user's notice count.
 */
namespace President.Models {
	using System.Linq;
	using President;
	using UnityEngine;

	[FriendSocialActionAttibute(false)]
	[PresidentAction(ActionType.Happening_prevention)]
	public class PreventionHappeningAction : PresidentAction {
		[SerializableField("userHappeningId")]
		int m_happening;

		public PreventionHappeningAction(){}

		public PreventionHappeningAction(HappeningReservedModel happening) {
			this.m_happening = happening.userHappeningId;
		}

		public override bool PrepareImpl(UserModel user) {
			var target = currentSession.reservedHappenings.Where(x => x.userHappeningId == m_happening).FirstOrDefault();
			if (target != null) {
				this.Lock(target);
				// The rewards are granted during prepare, before the reservation is removed in
				// execute.
				user.GetRewards(target.dynamicRewards);
				return true;
			}
			return false;
		}

		public override bool ExecuteImpl(UserModel user) {
			var target = currentSession.reservedHappenings.Where(x => x.userHappeningId == m_happening).FirstOrDefault();
			// If the reservation has vanished, nothing is removed and notice is unchanged, but the
			// session is still marked dirty.
			if (target != null) {
				currentSession.reservedHappenings.Remove(target);
				user.notice += 1;
			}

			this.currentSession.SetDirty();
			return true;
		}
	}
}

namespace Core {
	using President;
	using President.Models;	
	using UnityEngine;

	static class PreventionHappeningExtensions {
		public static PreventionHappeningAction PreventionHappening(this IHasUserExecutor user, HappeningReservedModel reserve) {
			var action = new PreventionHappeningAction(reserve);
			return user.Execute(action);
		}
	}
}
