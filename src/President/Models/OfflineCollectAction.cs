/*
 * Collects coins a building accumulated while offline. The constructor fixes the coin amount for
 * the given span, and the new collected time as the building's collectedAt plus that span.
 * PrepareImpl adds the coins to the user when the building resolves. ExecuteImpl records the
 * collection on the building for a manageable user.
 */
namespace President.Models {	
	using System;
	using UnityEngine;

	[PresidentAction(ActionType.Building_collectOffline, "オフライン中のコインをまとめて回収")]
	[MultiPlayAction(false)]
	public class OfflineCollectAction : BuildingAction {
		[SerializableField("collectedCoin")]
		protected int m_collectedCoin;

		[SerializableField("collectedAt")]
		protected DateTime m_collectedAt;

		public OfflineCollectAction(){}

		public OfflineCollectAction(BuildingModel building, TimeSpan time)
			: base(building) {
			// Example: with collectedAt at 10:00 and a 2 hour span, m_collectedAt becomes 12:00,
			// and the coin figure is what the building computes for those 2 hours.
			this.m_collectedCoin = building.GetOfflineCollectableCoin(time);
			this.m_collectedAt = building.collectedAt.Add(time);
		}

		protected override bool DontManipulateVersionInTeam() {
			return true;
		}

		public override bool IsCollectingAction() {
			return true;
		}

		public override bool PrepareImpl(UserModel user) {
			var building = this.GetValue(user.buildings);
			if (building != null) {
				// The coins are credited during prepare, while the building's own record is
				// updated only in execute.
				user.coin += m_collectedCoin;
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user) {
			var building = this.GetValue(user.buildings);
			if (IsManageable(user)) {
				building.OfflineCollect(m_collectedCoin, m_collectedAt);
			}

			this.self.SetDirty();
			return true;
		}
	}
}

namespace Core {
	using System;
	using President;
	using President.Models;	

	static class OfflineCollectExtensions {
		public static OfflineCollectAction CollectOffline(this IHasUserExecutor user, BuildingModel model, TimeSpan time) {
			var action = new OfflineCollectAction(model, time);
			return user.Execute(action);
		}
	}
}
