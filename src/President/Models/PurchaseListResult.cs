/*
 * Unwraps the shop list nested under the response's result field.
 */
using System.Collections.Generic;

namespace President.Models
{
    public class PurchaseListResult
    {
        public List<PurchaseModel> items
        {
            // Throws when the result field was not deserialized, because m_model is dereferenced
            // directly.
            get { return m_model.items; }
        }

        [SerializableField("result")]
        protected PurchaseListModel m_model;
    }
}
