/*
 * Request for the list of purchasable gold items, filtered by the purchaseType post parameter set
 * through its property.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/gold/purchaseitemlist")]
    public class PurchaseItemList : Api<PurchaseListResult>
    {
        [PostParam("purchaseType")]
        protected int m_purchaseType;
        public int purchaseType { get { return m_purchaseType; } set { m_purchaseType = value; } }
    }
}
