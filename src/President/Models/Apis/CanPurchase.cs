/*
 * Request to the gold can-purchase entry point; the product id and purchase type are set through
 * properties and sent as post parameters.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/gold/canpurchase")]
    public class CanPurchase : Api<CanPurchaseResult>
    {

        [PostParam("productId")]
        public string m_productId;
        [PostParam("purchaseType")]
        public int m_purchaseType;

        public string productId { get { return m_productId; } set { m_productId = value; } }
        public int purchaseType { get { return m_purchaseType; } set { m_purchaseType = value; } }
    }

}
