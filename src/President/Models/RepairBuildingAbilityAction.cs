/*
 * Repairs a building's repairable ability. The action targets the first RepairableAbilityModel on
 * the building and stores a reference to the building and its version. PrepareImpl fails if the
 * ability is already locked; otherwise it charges the final repair price when IsManageable holds
 * and locks the ability. ExecuteImpl finishes the ability through the building collection, emits a
 * NONE event and marks self dirty.
 */
using System.Linq;

namespace President.Models
{
	/// <summary>建物アビリティを修理する</summary>
	[DontBuffer]
	[PresidentAction(ActionType.Ability_buildingRepair), MultiPlayAction(false)]
	public class RepairBuildingAbilityAction : SingleTargetAction<BuildingAbilityModel>
	{
		/// <summary>建物参照</summary>
		[SerializableField("buildingHash")]
		protected CollectionManager<BuildingModel>.Ref m_building;

		/// <summary>ビルディングバージョン</summary>
		[SerializableField("buildingVersion")]
		protected int m_buildingVersion;

		public RepairBuildingAbilityAction()
		{
		}

		public RepairBuildingAbilityAction(BuildingModel building)
			: base(building.abilities.OfType<RepairableAbilityModel>().FirstOrDefault())
		{
			m_building = new CollectionManager<BuildingModel>.Ref(building);
			m_buildingVersion = building.version;
		}

		/// <summary>クライアント実行</summary>
		public override bool PrepareImpl(UserModel context)
		{
			var building = m_building.GetValue(context.buildings);
			var ability = GetValue(building.abilities);
			if (IsLocked(ability))
			{
				return false;
			}

			if (IsManageable(context))
			{
				var price = context.GetFinalPrice(building.RepairPrice());
				context.Pay(price);
			}
			Lock(ability);
			return base.PrepareImpl(context);
		}

		/// <summary>サーバー実行</summary>
		public override bool ExecuteImpl(UserModel context)
		{
			var building = m_building.GetValue(context.buildings);

			// Returns false when either the building or the ability can no longer be resolved, and
			// changes nothing in that case.
			if (building != null)
			{
				var ability = GetValue(building.abilities);
				if (ability != null)
				{
					context.buildings.FinishAbility(building, ability);
					building.Emit(BuildingModel.EventType.NONE);
					self.SetDirty();
				}
				else
				{
					// アビリティなし
					return false;
				}
			}
			else
			{
				// 建物なし
				return false;
			}

			return true;
		}
	}
}
