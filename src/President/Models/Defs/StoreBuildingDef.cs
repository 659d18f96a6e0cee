using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
	/// <summary>
	/// ストア建物マスタ: a building on sale in the store: its category, price, the level (and VIP
	/// level) that unlocks it, how many one purchase gives, and the items it consumes.
	/// </summary>
	public class StoreBuildingDef : Def<StoreBuildingDef>, IStoreDef, IBuildingStoreItem
	{
		[SerializableField("buildingId", "建物")]
		private Def<BuildingDef>.Ref m_building;

		[SerializableField("categoryId", "カテゴリ")]
		private Def<StoreCategoryDef>.Ref m_category;

		[SerializableField("price", "価格")]
		private PriceModel m_price;

		[SerializableField("levelId", "解放レベル")]
		private Def<LevelDef>.Ref m_level;

		[SerializableField("vipLevelId", "解放VIPレベル"), Optional]
		private Def<VipLevelDef>.Ref m_vipLevel;

		[SerializableField("quantity", "一回の購入で得る数"), Optional]
		private XorInt m_quantity = 1;

		[SerializableField("items", "消費アイテム"), Optional]
		private List<ItemModel> m_items;

		[SerializableField("productId", "課金アイテムID"), Optional]
		private string m_productId;

		public BuildingDef building { get { return m_building.Value; } }

		public StoreCategoryDef category { get { return m_category.Value; } }

		public string name { get { return building.name; } }

		public SpriteRepresentation icon { get { return building.icon; } }

		public LevelDef requiredLevel { get { return m_level.Value; } }

		/// <summary>
		/// Null when no VIP level is needed.
		/// </summary>
		public VipLevelDef requiredVipLevel { get { return m_vipLevel == null || m_vipLevel.id == 0 ? null : m_vipLevel.Value; } }

		public int quantity { get { return m_quantity; } }

		public List<ItemModel> items { get { return m_items; } }

		/// <summary>
		/// The in-app product that sells the building (a theme building), or null.
		/// </summary>
		public string productId { get { return m_productId; } }

		/// <summary>
		/// The price as the master gives it.
		/// </summary>
		public PriceModel GetRawPrice()
		{
			return m_price;
		}

		/// <summary>
		/// What the user pays: a copy of the price, so that changing it leaves the master alone.
		/// </summary>
		public PriceModel GetPrice(UserModel user)
		{
			return new PriceModel(m_price);
		}

		/// <summary>
		/// The store entries that sell the building.
		/// </summary>
		public static IEnumerable<StoreBuildingDef> Get(BuildingDef building)
		{
			return GetAll().Where(x => x.m_building.id == building.id);
		}
	}
}
