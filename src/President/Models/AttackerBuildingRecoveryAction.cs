/*
 * Brings a broken-down building back. Prepare locks the building. Execute calls Recovery inside a
 * modify scope and marks the session dirty.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// 建物 リカバリ
	/// </summary>
	[PresidentAction(ActionType.Attacker_buildingRecovery, "機能停止した建物がリカバリする(HPを回復する)")]
	[MultiPlayAction(false)]
	public class AttackerBuildingRecoveryAction : BuildingAction
	{
		public AttackerBuildingRecoveryAction() { }

		public AttackerBuildingRecoveryAction(BuildingModel building)
			: base(building)
		{
		}

		/// <summary>
		/// The version is left untouched only in the player's own city outside multiplay. SyncImpl
		/// tests the same condition and reports success there without calling the base sync.
		/// </summary>
		protected override bool DontManipulateVersion()
		{
			return Session.current.isMyCity && !Session.current.isMulti;
		}

		public override bool PrepareImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			this.Lock(building);
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			using (user.buildings.Modify(building, true))
			{
				building.Recovery();
			}

			this.currentSession.SetDirty();

			return true;
		}

		public override void SyncImpl(UserModel user)
		{
			// ピースの時は、動作ない
			if (Session.current.isMyCity && !Session.current.isMulti)
			{
				SuccessSync();
			}
			else
			{
				base.SyncImpl(user);
			}
		}
	}

}
