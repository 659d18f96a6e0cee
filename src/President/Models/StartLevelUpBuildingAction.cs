/*
 * Starts a building's rank-up. The constructor records coin and point from the next definition's
 * level-up price, items from the given price, and the coins collectable from the building
 * beforehand. spendingPrice rebuilds a price from these plus the virtual gold, and PrepareImpl
 * charges it when IsManageable holds. ExecuteImpl starts the level-up inside a Modify scope on the
 * user's buildings.
 */
using President.Models.Defs;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>建物のランクアップ開始</summary>
	[PresidentAction(ActionType.Building_createLevelUp), MultiPlayAction(false)]
	public class StartLevelUpBuildingAction : BuildingAction
	{
		[SerializableField("coin", "実際に昇格に使用したコイン")]
		protected int m_coin;

		[SerializableField("point", "実際に昇格に使用したバトルポイント")]
		protected int m_point;

		/// <summary>ランクアップ直前に回収したコイン数</summary>
		[SerializableField("collectedCoin", "ランクアップ直前に回収したコイン数")]
		protected int m_collectedCoin;
		[SerializableField("items", "実際に昇格に使用したアイテム")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		public StartLevelUpBuildingAction()
		{
		}

		public StartLevelUpBuildingAction(UserModel user, PriceModel price, BuildingModel building, BuildingParameterDef nextDef)
			: base(building)
		{
			// Coin and point come from nextDef, not from the passed price; only the items, and
			// gold in the gold variant, follow the caller's price.
			m_coin = (int)nextDef.levelUpPrice.coin;
			m_point = (int)nextDef.levelUpPrice.point;
			m_items = price.items.ToList();
			m_collectedCoin = building.GetCollectableCoins(user);
		}

		/// <summary>引いたコイン</summary>
		public int coin
		{
			get
			{
				return m_coin;
			}
		}

		/// <summary>引いたポイント</summary>
		public int point
		{
			get
			{
				return m_point;
			}
		}

		/// <summary>gold</summary>
		protected virtual int gold
		{
			get
			{
				return 0;
			}
		}

		/// <summary>recollectCoin</summary>
		public int collectedCoin
		{
			get
			{
				return m_collectedCoin;
			}
		}

		/// <summary>使用したアイテム</summary>
		public PriceModel spendingPrice
		{
			get
			{
				return new PriceModel(m_coin, gold, m_point, m_items);
			}
		}

		/// <summary>クライアントで実行</summary>
		public override bool PrepareImpl(UserModel user)
		{
			if (IsManageable(user))
			{
				user.Pay(spendingPrice);
			}
			return true;
		}

		/// <summary>サーバーで実行</summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			// The using block disposes the Modify scope after LevelUpStart, even if that call
			// throws.
			using (user.buildings.Modify(building, true))
			{
				building.LevelUpStart(user);
			}
			return true;
		}
	}
}
