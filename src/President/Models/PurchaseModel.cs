/*
 * Describes one purchasable product from the shop list and starts the native purchase for it. The
 * server supplies the id, prices and crystal count. SetMarketData later overlays the store's
 * display price, title and currency, and Purchase sends the stored name with the request.
 */
namespace President.Models
{
    using App;

    public class PurchaseModel
    {
        static private Logger logger = new Logger("ingame.model.purchase");

        [SerializableField("productId")]
        protected string m_productId;

        [SerializableField("price")]
        protected XorInt m_price;

        [SerializableField("priceIncludeTax")]
        protected XorInt m_priceIncludeTax;
        [SerializableField("crystalNum")]
        protected XorInt m_crystalNum;
        [SerializableField("discount")]
        protected string m_descount;
        [SerializableField("name")]
        protected string m_name;
        [SerializableField("iconImg")]
        protected string m_iconImg;
		/// <summary>
		/// Not serialized; it stays null until SetMarketData runs, so priceText is null before
		/// that.
		/// </summary>
		protected string m_priceText;
        PurchaseDetailModel m_detail;


        public string productId { get { return m_productId; } }
        /// <summary>
        /// Exposes the tax-inclusive price; m_price is deserialized but not read by any getter
        /// here.
        /// </summary>
        public int price { get { return m_priceIncludeTax; } }

        /// <summary>
        /// The product's crystal count, exposed under the name gold.
        /// </summary>
        public int gold { get { return m_crystalNum; } }

        public string priceText { get { return m_priceText; } }

        public bool isSupportCurrencyCode
        {
            get { return m_priceText != null && m_priceText.IndexOf("¥$£￥€") > 0; }
        }

        public SpriteRepresentation image
        {
            get
            {
                return SpriteRepresentation.Common(m_iconImg);
            }
        }

        /// <summary>
        /// Returns an empty string until market data has been attached.
        /// </summary>
        public string currencyCode
        {
            get { return m_detail != null ? m_detail.currencyCode : string.Empty; }
        }

        /// <summary>
        /// Loads the saved token and sets it and the host on the native network layer before asking
        /// the native side to buy, so the purchase request goes out with the current session.
        /// </summary>
        public void Purchase(string requestPage)
        {
            var model = PlayerPrefsModel.Load();
            NetworkNative.setSidToken(model.token);
            NetworkNative.setHost();
            Native.RequestPurchase(m_name, productId,requestPage);
        }

        /// <summary>
        /// detail must be non-null; its title replaces the server-sent name, so Purchase later uses
        /// the store title.
        /// </summary>
        public void SetMarketData(PurchaseDetailModel detail)
        {
            m_detail = detail;
			m_priceText = detail.price;
            m_name = detail.title;
        }
    }
}
