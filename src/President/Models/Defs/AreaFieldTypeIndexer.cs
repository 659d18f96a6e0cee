/*
 * Keeps a lookup from area id to that area's AreaFieldTypeDef as records are added or removed; a
 * later record for the same area replaces the earlier one, and Get returns null for an area with
 * no record.
 */
using System.Collections.Generic;
using UnityEngine;

namespace President.Models.Defs
{
    public class AreaFieldTypeIndexer : Indexer<AreaFieldTypeDef>
    {
        private Dictionary<int, AreaFieldTypeDef> m_elements = new Dictionary<int, AreaFieldTypeDef>();

        public override void OnRemoveElement(AreaFieldTypeDef o)
        {
            m_elements.Remove(o.area.id);
        }

        public override void OnAddElement(AreaFieldTypeDef o)
        {
            m_elements[o.area.id] = o;
        }

        public AreaFieldTypeDef Get(AreaDef area)
        {
            if (m_elements.ContainsKey(area.id))
                return m_elements[area.id];
            return null;
        }
    }
}
