/*
 * Gold-paying variant of the promotion start. The price's gold is stored as an int, and through
 * the gold override it is included in the base spendingPrice that PrepareImpl charges.
 */
namespace President.Models
{
	/// <summary>ゴールドを使って建物の昇格を開始</summary>
	[PresidentAction(ActionType.Building_createPromoteWithGold), MultiPlayAction(false)]
	public class StartPromotionBuildingWithGoldAction : StartPromotionBuildingAction
	{
		/// <summary>アイテムの代わりに消費するゴールド</summary>
		[SerializableField("gold", "アイテムの代わりに消費するゴールド")]
		protected int m_gold;

		public StartPromotionBuildingWithGoldAction()
		{
		}

		public StartPromotionBuildingWithGoldAction(UserModel user, PriceModel price, PromotionContext context)
			: base(user, price, context)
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
