/*
 * Tracks which store and storage definitions count as new, holding serialized definition
 * references and matching them by id. The store list is replaced wholesale by Reset, and items
 * that are not StoreBuildingDef are ignored throughout. The storage list grows through Add and
 * shrinks through Remove by id or Clear.
 */
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using System.Linq;

namespace President.Models
{
    public class StoreNewArrivalItems
    {
        [SerializableField("items")]
        private List<Def<StoreBuildingDef>.Ref> m_newStoreItems = new List<Def<StoreBuildingDef>.Ref>();

        public IEnumerable<StoreBuildingDef> items
        {
            // Each stored reference is resolved through Value only when the sequence is
            // enumerated.
            get { return m_newStoreItems.Select(x => x.Value); }
        }

        public bool isNew(IStoreItem item)
        {
            // Store items of any other kind are never reported as new and cannot be removed here.
            var def = item as StoreBuildingDef;
            if (def == null)
                return false;

            return m_newStoreItems.Any(x => x.id == def.id);
        }

        public void Reset(IEnumerable<IStoreItem> items)
        {
            // Non-StoreBuildingDef items are filtered out, and the new list replaces the old one,
            // so earlier entries are dropped.
            m_newStoreItems = items.OfType<StoreBuildingDef>().Select(x => x.Reference).ToList();
        }

        public void Remove(IStoreItem item)
        {
            var def = item as StoreBuildingDef;
            if (def == null)
                return;

            m_newStoreItems.RemoveAll(x => x.id == def.id);
        }
    }


    public class StorageNewArrivalItems
    {
        [SerializableField("items")]
        private List<Def<BuildingParameterDef>.Ref> m_newStoreItems = new List<Def<BuildingParameterDef>.Ref>();

           
        public bool isNew(BuildingParameterDef item)
        {   
            if (item == null)
                return false;

            return m_newStoreItems.Any(x => x.id == item.id);
        }


        public void Add(BuildingParameterDef def)
        {
            // There is no duplicate check, so adding the same def twice stores it twice and Count
            // includes both. Remove deletes every copy with that id.
            m_newStoreItems.Add(def.Reference);  
        }

        public void Remove(BuildingParameterDef item)
        {
            m_newStoreItems.RemoveAll(x => x.id == item.id);
        }

        public void Clear()
        {
            m_newStoreItems.Clear(); 
        }

        public int Count() { return m_newStoreItems.Count; }
    }
}
