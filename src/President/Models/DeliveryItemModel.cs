/*
 * Pairs an item definition with a count for a delivery and presents it as a price made of that
 * single item. Data arrives in one of two ways. Deserialize reads "itemId" and "count" from a
 * dictionary and wraps both in XorInt with the serialization context. Alternatively, the
 * constructor looks the item up by id.
 */
using System.Collections.Generic;

namespace President.Models.Defs
{
    /// <summary>
    /// 納品で使うアイテムデータ
    /// </summary>
    [StaticSerializable, Describe("納品")]
    public class DeliveryItemModel : IStaticSerializable, IHasPrice
    {
        /// <summary>
        /// アイテム定義
        /// </summary>
        [SerializableField("itemId")]
        private Def<President.Models.Defs.ItemDef>.Ref m_item;

        [SerializableField("count")]
        private XorInt m_count;

        /// <summary>
        /// デフォルトコンストラクタ
        /// シリアライズ時に使用される
        /// </summary>
        public DeliveryItemModel()
        {
        }

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            // Convert.ToInt32 accepts the boxed number in whatever numeric or string form the
            // dictionary holds, and throws FormatException if it cannot parse it.
            m_item = new Def<President.Models.Defs.ItemDef>.Ref(new XorInt(System.Convert.ToInt32(dict["itemId"]), ctx));
            m_count = new XorInt(System.Convert.ToInt32(dict["count"]), ctx);
        }

        public DeliveryItemModel(int itemId, int count)
        {
            m_item = Def<Defs.ItemDef>.Get(itemId).Reference;
            m_count = count;
        }

        /// <summary>
        /// 交換条件の価格を返す
        /// </summary>
        public PriceModel price
        {
            get
            {
                // The three numeric amounts are zero, so item 10 with count 3 becomes a price with
                // no amounts and one ItemModel(item 10, 3).
                return new PriceModel(0, 0, 0, new List<ItemModel>(ExchangePrice()));
            }
        }

        public Defs.ItemDef item
        {
            get
            {
                return m_item.Value;
            }
        }

        public int count
        {
            get
            {
                return (int)m_count;
            }
            set
            {
                m_count = value;
            }
        }

        private IEnumerable<ItemModel> ExchangePrice()
        {
            yield return new ItemModel(this.item, this.count);
        }
    }
}
