/*
 * Puts a building out of action. Prepare locks the building. Execute calls Breakdown on it inside
 * a modify scope, then marks the session dirty. The ability hash is generated once at construction
 * and serialized, so the same value reaches Breakdown wherever the action is executed.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// 建物機能が完全に停止
	/// </summary>
	[PresidentAction(ActionType.Attacker_buildingBreakdown, "建物が機能停止になる")]
	[MultiPlayAction(false)]
	public class AttackerBuildingBreakdownAction : BuildingAction
	{
		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public AttackerBuildingBreakdownAction() { }

		public AttackerBuildingBreakdownAction(BuildingModel building)
			: base(building)
		{
			this.m_abilityHash = HashGenerator.defaultGenerator.Generate();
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
				building.Breakdown(this.time, this.m_abilityHash);
			}

			this.currentSession.SetDirty();

			return true;
		}
	}
}
