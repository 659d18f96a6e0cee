/*
 * Keeps two lookups of indexed elements: one by the id of the building each element belongs to,
 * and one by the id of its target building. OnAddElement and OnRemoveElement keep both
 * dictionaries in step, and Get and GetTarget enumerate one bucket cast to the requested type.
 */
using System.Collections.Generic;

namespace President.Models.Defs
{
    public class TargetBuildingIndexer : Indexer<IHaveTargetBuilding>
    {
        // Building.id => IBelongsToBuilding[]
        private Dictionary<int, List<IBelongsToBuilding>> m_dictionary = new Dictionary<int, List<IBelongsToBuilding>>();
        private Dictionary<int, List<IHaveTargetBuilding>> m_Targetdictionary = new Dictionary<int, List<IHaveTargetBuilding>>();

        private int RetrieveId(IBelongsToBuilding o)
        {
            if (o.building == null)
            {
                // Elements without a building share bucket 0; TargetId does the same for a missing
                // target.
                return 0;
            }
            else
            {
                return o.building.id;
            }
        }

        private int TargetId(IHaveTargetBuilding o)
        {
            return (o.target != null) ? o.target.id : 0;
        }

        public override void OnAddElement(IHaveTargetBuilding o)
        {
            List<IBelongsToBuilding> list = null;
            List<IHaveTargetBuilding> Targerlist = null;
            int id = RetrieveId(o);
            int targetid = TargetId(o);
            // Adding the same element twice lists it twice in each bucket.
            if (m_dictionary.TryGetValue(id, out list))
            {
                list.Add(o);
            }
            else
            {
                list = new List<IBelongsToBuilding>();
                list.Add(o);
                m_dictionary[id] = list;
            }
            if (m_Targetdictionary.TryGetValue(targetid, out Targerlist))
            {
                Targerlist.Add(o);
            }
            else
            {
                Targerlist = new List<IHaveTargetBuilding>();
                Targerlist.Add(o);
                m_Targetdictionary[targetid] = Targerlist;
            }
        }

        public override void OnRemoveElement(IHaveTargetBuilding o)
        {
            int id = RetrieveId(o);
            int tid = TargetId(o);
            List<IBelongsToBuilding> list = null;
            List<IHaveTargetBuilding> Targetlist = null;
            if (m_dictionary.TryGetValue(id, out list))
            {
                // List.Remove drops one occurrence, and an emptied list stays in the dictionary.
                list.Remove(o);
            }
            if (m_Targetdictionary.TryGetValue(tid, out Targetlist))
            {
                Targetlist.Remove(o);
            }
        }

        public IEnumerable<T> Get<T>(BuildingDef building) where T : IBelongsToBuilding
        {
            // The body runs only when enumeration starts, so an id that was never added throws
            // KeyNotFoundException at the first MoveNext rather than at the call. An element that
            // is not a T throws InvalidCastException, and adding or removing elements for that id
            // during enumeration throws InvalidOperationException.
            var list = m_dictionary[building.id];
            foreach (var e in list)
            {
                yield return (T)e;
            }
        }

        public IEnumerable<T> GetTarget<T>(BuildingDef building) where T : IHaveTargetBuilding
        {
            // Keyed by target id; the same deferred failures apply.
            var list = m_Targetdictionary[building.id];
            foreach (var e in list)
            {
                yield return (T)e;
            }
        }
    }
}
