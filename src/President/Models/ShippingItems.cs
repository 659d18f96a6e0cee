/*
 * Keeps a list of shipping hashes, capped at ten, for membership checks. Adding a hash that is
 * already listed does nothing, and an add that makes the list longer than ten drops the oldest
 * entry at index 0.
 */
using System.Collections.Generic;
using President.Models;

namespace President.Models
{
    public class ShippingItems
    {
        [SerializableField("items")]
        private List<string> m_shipping = new List<string>();


        public bool Contains(ShippingModel ship)
        {
            return m_shipping.Contains(ship.hash);
        }

        public void Add(ShippingModel ship)
        {
            if (!Contains(ship))
                m_shipping.Add(ship.hash);

            // One add grows the list by at most one, so a single RemoveAt keeps the count at ten.
            // Example: the eleventh new hash evicts the first one added.
            if (m_shipping.Count > 10)
                m_shipping.RemoveAt(0);
        }

        public void Remove(ShippingModel ship)
        {
            m_shipping.Remove(ship.hash);
        }
    }
}
