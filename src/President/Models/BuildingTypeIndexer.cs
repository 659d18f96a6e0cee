/*
 * Groups added buildings by the id of their def's type into linked lists, appending in Add order.
 * The second Get flattens several types into one sequence.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class BuildingTypeIndexer : IUserBuildingIndexer {
        private LinkedList<BuildingModel> empty = new LinkedList<BuildingModel>();
        private Dictionary<int, LinkedList<BuildingModel>> m_indexers = new Dictionary<int, LinkedList<BuildingModel>>();

        public BuildingTypeIndexer() {
        }

        public LinkedList<BuildingModel> Get(BuildingTypeDef type) {
            var id = type.id;
            LinkedList<BuildingModel> sub = empty;
            // When the id is missing, TryGetValue writes null over sub, so a type with no
            // buildings yields null, not the empty list.
            m_indexers.TryGetValue(id, out sub);
            return sub;
        }

        public IEnumerable<BuildingModel> Get(IEnumerable<BuildingTypeDef> types) {
            // NotNull drops the null results of types never added before the lists are joined in
            // the given type order.
            return types.Select(x => Get(x)).NotNull().SelectMany(x => x);
        }

        public void Add(BuildingModel model) {
            var id = model.def.type.id;
            LinkedList<BuildingModel> list = null;
            m_indexers.TryGetValue(id, out list);
            if (list == null) {
                m_indexers[id] = list = new LinkedList<BuildingModel>();
            }
            list.AddLast(model);
        }

        public void Remove(BuildingModel model) {
            var id = model.def.type.id;
            LinkedList<BuildingModel> list = null;
            // A type never added leaves list null, so Remove needs a matching earlier Add.
            m_indexers.TryGetValue(id, out list);
            list.Remove(model);
        }

        public void Dispose() {
            m_indexers.Clear();
            m_indexers = null;
        }
    }
}
