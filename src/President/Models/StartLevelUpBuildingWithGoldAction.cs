/*
 * Gold-paying variant of the rank-up start. The gold from the given price is stored as an int and
 * returned by the gold override, so the base spendingPrice charges it with the recorded coin,
 * point and items.
 */
using President.Models.Defs;

namespace President.Models
{
	/// <summary>ゴールドを使って建物のランクアップ開始</summary>
	[PresidentAction(ActionType.Building_createLevelUpWithGold), MultiPlayAction(false)]
	public class StartLevelUpBuildingWithGoldAction : StartLevelUpBuildingAction
	{
		/// <summary>アイテムの代わりに消費するゴールド</summary>
		[SerializableField("gold", "アイテムの代わりに消費するゴールド")]
		protected int m_gold;

		public StartLevelUpBuildingWithGoldAction()
		{
		}

		public StartLevelUpBuildingWithGoldAction(UserModel user, PriceModel price, BuildingModel building, BuildingParameterDef nextDef)
			: base(user, price, building, nextDef)
		{
			m_gold = (int)price.gold;
		}

		/// <summary>gold</summary>
		protected override int gold
		{
			get
			{
				return m_gold;
			}
		}
	}
}
