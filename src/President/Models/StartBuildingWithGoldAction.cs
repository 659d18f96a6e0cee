/*
 * Gold-paying variant of building placement. The constructor records the price's gold as an int,
 * and the gold override makes the base GetSpendingPrice charge it alongside the store's coin and
 * point and the recorded items.
 */
using President.Models.Defs;

namespace President.Models
{
	[DontBuffer]
	[MultiPlayAction(true), PresidentAction(ActionType.Building_createWithGold)]
	public class StartBuildingWithGoldAction : StartBuildingAction
	{
		/// <summary>アイテムの代わりに消費するゴールド</summary>
		[SerializableField("gold", "アイテムの代わりに消費するゴールド")]
		protected int m_gold;

		public StartBuildingWithGoldAction()
		{
		}

		public StartBuildingWithGoldAction(PriceModel price, StoreBuildingDef store, int x, int y, bool rotate, bool freeBuy)
			: base(price, store, x, y, rotate, freeBuy)
		{
			m_gold = (int)price.gold;
		}

		protected override int gold
		{
			get
			{
				return m_gold;
			}
		}
	}
}
