/*
 * Variant of the repair action that also serializes the price's gold as an int and exposes it
 * through gold. Otherwise it reuses the base repair flow unchanged.
 */
namespace President.Models
{
	/// <summary>ゴールドを使用して建物アビリティを修理する</summary>
	[DontBuffer]
	[PresidentAction(ActionType.Ability_buildingRepairWithGold), MultiPlayAction(false)]
	public class RepairBuildingAbilityWithGoldAction : RepairBuildingAbilityAction
	{
		/// <summary>ゴールド</summary>
		[SerializableField("gold")]
		protected int m_gold;

		public RepairBuildingAbilityWithGoldAction()
		{
		}

		public RepairBuildingAbilityWithGoldAction(BuildingModel building, PriceModel price)
			: base(building)
		{
			m_gold = (int)price.gold;
		}

		/// <summary>ゴールド</summary>
		public int gold
		{
			get
			{
				return m_gold;
			}
		}
	}
}
