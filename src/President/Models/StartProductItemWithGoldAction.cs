/*
 * Variant of starting production that pays a given price instead of the item's own. It stores that
 * price and its gold amount truncated to an int. It overrides the price property, so the parent's
 * PrepareImpl charges the stored price.
 */
namespace President.Models
{
    [PresidentAction(ActionType.Product_createWithGold)]
    [MultiPlayActionAttribute(true)]
    [DontBufferAttribute]
    public class StartProductItemWithGoldAction : StartProductItemAction
    {
        [SerializableField("gold", "アイテムの代わりに消費するゴールド")]
        protected int m_gold;

        private PriceModel m_price;

        public StartProductItemWithGoldAction() {}
        
        public StartProductItemWithGoldAction(PriceModel price, BuildingModel building, Defs.BuildingProductItemDef itemId) : base(building, itemId)
        {
            m_price = price;
            m_gold = (int) price.gold;
        }

        protected int gold
        {
            get { return m_gold; }
        }
        
        protected override PriceModel price
        {
            get { return m_price; }
        }
    }
}
