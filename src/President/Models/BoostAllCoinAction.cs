/*
 * Collects coin from a set of commercial buildings for gold in one action. The action carries the
 * building references, the coin amount and the gold amount. Prepare adds the coin to the user when
 * IsManageable holds, and execute does nothing. The copy constructor reads the source through its
 * properties.
 */
using System.Linq;
using System.Collections.Generic;
using President.Models.Defs;
using Core;

namespace President.Models
{
	/// <summary>
	/// 全商業施設のコインQuickCollect（GOLD）
	/// </summary>
	[PresidentAction(ActionType.Building_boostAllCoinWithGold)]
	[MultiPlayAction(true)]
	public class BoostAllCoinAction : PresidentAction
	{
		[SerializableField("buildings", "対象となる商業施設")]
		protected List<CollectionManager<BuildingModel>.Ref> m_buildings;

		[SerializableField("coin", "取得したコイン")]
		protected int m_coin;

		[SerializableField("gold", "消費したゴールド")]
		protected int m_gold;

		public BoostAllCoinAction() { }

		public BoostAllCoinAction(List<BuildingModel> buildings, int coin, int gold)
		{
			this.m_buildings = buildings.References().ToList();
			this.m_coin = coin;
			this.m_gold = gold;
		}

		public BoostAllCoinAction(BoostAllCoinAction source)
		{
			// The reference list is shared with the source, not copied, so later changes to either
			// list show in both.
			this.m_buildings = source.buildings;
			this.m_coin = source.coin;
			this.m_gold = source.gold;
		}

		/// <summary>
		/// 対象の施設
		/// </summary>
		public List<CollectionManager<BuildingModel>.Ref> buildings
		{
			get
			{
				return this.m_buildings;
			}
		}

		// COIN
		public int coin
		{
			get
			{
				return this.m_coin;
			}
		}

		/// <summary>
		/// GOLD
		/// </summary>
		public int gold
		{
			get
			{
				return this.m_gold;
			}
		}

		/// <summary>
		/// 消費するお金
		/// </summary>
		/// <remarks>
		/// GOLD
		/// </remarks>
		public PriceModel price
		{
			get
			{
				return new PriceModel(0, this.m_gold, 0);
			}
		}

		// コインを得る
		public override bool PrepareImpl(UserModel user)
		{
			// This step deducts no gold; the gold amount is only exposed through price.
			if (this.IsManageable(user))
			{
				user.coin += coin;
			}

			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			return true;
		}
	}
}
