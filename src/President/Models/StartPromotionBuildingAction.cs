/*
 * Starts a building promotion that uses other buildings as materials. The constructor records
 * material references, the promotion definition, the rotation, the price's coin, point and items,
 * and the main building's collectable coins. PrepareImpl charges spendingPrice when IsManageable
 * holds and locks every material plus the main building. ExecuteImpl starts the promotion through
 * the building collection and credits the recorded coins. FinishImpl returns true without calling
 * the base.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>建物の昇格の開始</summary>
	[PresidentAction(ActionType.Building_createPromote), MultiPlayAction(false)]
	public partial class StartPromotionBuildingAction : BuildingAction
	{
		/// <summary>昇格の素材に使う他の建物</summary>
		[SerializableField("buildings", "昇格の素材に使う他の建物")]
		protected List<CollectionManager<BuildingModel>.Ref> m_materials;

		/// <summary>昇格に使用したDef</summary>
		[SerializableField("buildingPromotionId", "昇格に使用したDef")]
		protected Def<Defs.BuildingPromotionDef>.Ref m_promotionDef;

		/// <summary>ランクアップに伴いtargetにセットする回転</summary>
		[SerializableField("rotation", "ランクアップに伴いtargetにセットする回転")]
		protected bool m_rotation;

		/// <summary>ランクアップ直前に回収したコイン数</summary>
		[SerializableField("collectedCoin", "ランクアップ直前に回収したコイン数")]
		protected int m_collectedCoin;

		/// <summary>coin</summary>
		[SerializableField("coin", "実際に昇格に使用したコイン")]
		protected int m_coin;

		/// <summary>point</summary>
		[SerializableField("point", "実際に昇格に使用したバトルポイント")]
		protected int m_point;

		/// <summary>item</summary>
		[SerializableField("items", "実際に昇格に使用したアイテム")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		public StartPromotionBuildingAction()
		{
		}

		/// <summary>
		/// The materials, def and rotation come from the context; the coin, point and items from
		/// price. The coins collectable now are recorded before the promotion starts.
		/// </summary>
		public StartPromotionBuildingAction(UserModel user, PriceModel price, PromotionContext context)
			: base(context.mainBuilding)
		{
			m_materials = context.materials.Select(x => new CollectionManager<BuildingModel>.Ref(x)).ToList();
			m_promotionDef = new Def<Defs.BuildingPromotionDef>.Ref(context.promotion);
			m_rotation = context.rotation;
			m_coin = (int)price.coin;
			m_point = (int)price.point;
			m_items = price.items.ToList();
			m_collectedCoin = context.mainBuilding.GetCollectableCoins(user);
		}

		public Defs.BuildingPromotionDef promotionDef
		{
			get { return m_promotionDef.Value; }
		}

		public bool rotation
		{
			get { return m_rotation; }
		}

		public int collectedCoin
		{
			get { return m_collectedCoin; }
		}

		/// <summary>引いたコイン</summary>
		public int coin
		{
			get { return m_coin; }
		}

		/// <summary>引いたポイント</summary>
		public int point
		{
			get { return m_point; }
		}

		/// <summary>gold</summary>
		protected virtual int gold
		{
			get { return 0; }
		}


		/// <summary>使用したアイテム</summary>
		public virtual PriceModel spendingPrice
		{
			get
			{
				return new PriceModel(m_coin, gold, m_point, m_items);
			}
		}

		/// <summary>建物リスト</summary>
		public IEnumerable<BuildingModel> GetAllBuildings(UserModel user)
		{
			// Yields the materials first and the main building last. It is lazy, so each
			// enumeration resolves the references again against the given user's buildings.
			foreach (var m in m_materials)
			{
				yield return m.GetValue(user.buildings);
			}
			yield return GetValue(user.buildings);
		}

		/// <summary>クライアントで実行</summary>
		public override bool PrepareImpl(UserModel user)
		{
			if (IsManageable(user))
			{
				user.Pay(spendingPrice);
			}

			var buildings = GetAllBuildings(user);
			// Locking runs whether or not the user was charged, so each involved building is
			// locked even when IsManageable is false.
			foreach (var b in buildings)
			{
				Lock(b);
			}

			return true;
		}

		/// <summary>サーバーで実行</summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			// m_materials.Values resolves the material references against the user's buildings for
			// this call.
			user.buildings.PromotionStart(user, promotionDef, building, m_materials.Values(user.buildings), rotation);
			// The coins recorded at construction are added here; for example, 120 collectable
			// coins raise user.coin by 120.
			user.coin += m_collectedCoin;
			currentSession.SetDirty();
			return true;
		}


		/// <summary>完了イベント実行</summary>
		public override bool FinishImpl(UserModel user)
		{
			return true;
		}
	}
}
