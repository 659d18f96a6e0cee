/*
 * Groups added buildings into one list per def id, so Get returns every building of a def without
 * a scan.
 */
using System.Collections.Generic;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class BuildingDefIndexer : IUserBuildingIndexer {
        private Dictionary<int, List<BuildingModel>> m_dic = new Dictionary<int, List<BuildingModel>>();
        private static readonly List<BuildingModel> empty = new List<BuildingModel>();

        public BuildingDefIndexer() {
        }

        public void Dispose() {
            m_dic.Clear();
            m_dic = null;
        }

        public List<BuildingModel> Get(BuildingDef def) {
            List<BuildingModel> list = null;
            if (!m_dic.TryGetValue(def.id, out list)) {
                // All instances share this static empty list, so callers must not add to what Get
                // returns for an unseen def.
                return empty;
            }
            return list;
        }

        public void Add(BuildingModel building) {
            List<BuildingModel> list = null;
            if (!m_dic.TryGetValue(building.def.id, out list)) {
                list = new List<BuildingModel>();
                m_dic[building.def.id] = list;
            }
            // The same building added twice is stored twice.
            list.Add(building);
        }

        public void Remove(BuildingModel building) {
            // Throws KeyNotFoundException for a def never added. A list emptied by removals stays
            // in the dictionary.
            var list = m_dic[building.def.id];
            list.Remove(building);
        }
    }
}
