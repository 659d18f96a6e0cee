/*
 * Decides whether a store or building is blocked, using the lists of blocked store ids and blocked
 * category group ids sent as block.
 */
using System.Collections.Generic;
using System.Linq;
using Core;

namespace President.Models
{
    using Defs;

    public class StoreLimitModel
    {
        public StoreLimitItemModel block { get { return m_block; } }

        /// <summary>
        /// Blocked when the store's id is in stores or its category's group id is in categories;
        /// for example, stores [5] blocks store 5 whatever its category.
        /// </summary>
        public bool isBlocked(StoreBuildingDef s)
        {
            return block.stores.Contains(s.id) || block.categories.Contains(s.category.group.id);
        }
        /// <summary>
        /// True when any store returned for the building is blocked; a building with no stores is
        /// never blocked.
        /// </summary>
        public bool isBlocked(BuildingDef b)
        {
            return StoreBuildingDefExtensions.GetStores(b).Any(s => isBlocked(s));
        }

        [SerializableField("block")]
        protected StoreLimitItemModel m_block = new StoreLimitItemModel();
    }

    public class StoreLimitItemModel
    {
        public List<int> categories { get { return m_categories; } }
        public List<int> stores { get { return m_stores; } }

        /// <summary>
        /// Both lists start empty, so Contains works and blocks nothing when the server omits them.
        /// </summary>
        [SerializableField("category")]
        protected List<int> m_categories = new List<int>();
        [SerializableField("storeBuildingId")]
        protected List<int> m_stores = new List<int>();
    }
}
