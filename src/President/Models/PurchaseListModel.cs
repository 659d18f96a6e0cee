/*
 * Holds a per-product purchase check result and the server's shop list.
 */
using System.Collections.Generic;

namespace President.Models
{
    public class CanPurchaseResult
    {
        public string productId { get { return m_productId; } }
        /// <summary>
        /// An integer outcome code with an accompanying reason string; the code's meanings are not
        /// defined here.
        /// </summary>
        public int result { get { return m_result; } }
        public string reason { get { return m_reason; } }
        [SerializableField("productId")]
        protected string m_productId;

        [SerializableField("result")]
        protected XorInt m_result;
        [SerializableField("reason")]
        protected string m_reason;
    }

    public class PurchaseListModel
    {
        [SerializableField("shopList")]
        protected List<PurchaseModel> m_shopList;

        /// <summary>
        /// Returns the deserialized list itself, which is null if shopList was absent.
        /// </summary>
        public List<PurchaseModel> items { get { return m_shopList; } }
    }
}
