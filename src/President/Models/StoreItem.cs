/*
 * Base class for store entries: keeps the name, price and icon passed to the constructor in
 * settable properties, while required level, VIP level, priority and GetPrice return fixed null or
 * zero values.
 */
using President.Models.Defs;

namespace President.Models
{
	public abstract class StoreItem : IStoreItem
	{
		public StoreItem(string name, PriceModel price, SpriteRepresentation icon)
		{
			this.name = name;
			this.price = price;
			this.icon = icon;
		}
		
		public LevelDef requiredLevel { get { return null; } }
		public VipLevelDef requiredVipLevel { get { return null; } }
		public int priority { get { return 0; } }
		public string name { get; set; }
		public PriceModel price { get; set; }
		public SpriteRepresentation icon { get; set; }
		public PriceModel GetPrice(UserModel user) { return null; }
	}
}
