/*
 * Holds the store listing data for one product: id, formatted price, title, description, currency
 * code and numeric price. PurchaseModel.SetMarketData copies the price and title from it and reads
 * the currency code through it.
 */
namespace President.Models
{
    public class PurchaseDetailModel
    {
        public string productId { get { return m_productId; } }
        public string price { get { return m_price; } }
        public string title { get { return m_title; } }
        public string description { get { return m_description; } }
        public string currencyCode { get { return m_currencyCode; } }
        /// <summary>
        /// Numeric price, kept separate from the display string in price, which already includes
        /// the currency symbol.
        /// </summary>
        public float priceDigit { get { return m_priceDigit; } }

        [SerializableField("sku", "productId")]
        protected string m_productId;
        [SerializableField("price", "通貨表記込みの値段")]
        protected string m_price;
        [SerializableField("title", "タイトル")]
        protected string m_title;
        [SerializableField("description", "詳細")]
        protected string m_description;
        [SerializableField("currency_code", "通貨表記")]
        protected string m_currencyCode;
        [SerializableField("price_digit", "値段")]
        protected float m_priceDigit;
    }
}
