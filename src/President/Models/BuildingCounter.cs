/*
 * Counts, per building def id, how many added buildings pass the filter given at construction; the
 * default filter accepts every building. Add and Remove are meant to be called in pairs for the
 * same building, and GetUnique lists only defs whose count is above zero.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models {
    public class BuildingCounter : IUserBuildingIndexer {
        private Dictionary<int, int> m_dic = new Dictionary<int, int>();
        private Func<BuildingModel, bool> m_condition;

        public BuildingCounter() : this(x => true) {}

        public BuildingCounter(Func<BuildingModel, bool> condition) {
            m_condition = condition;
        }

        public void Dispose() {
            m_dic.Clear();
            m_dic = null;
            m_condition = null;
        }

        public void Add(BuildingModel building) {
            if (m_condition(building)) {
                int count = 0;
                // TryGetValue leaves count at 0 for an unseen id, so the first building of a def
                // stores 1.
                m_dic.TryGetValue(building.def.id, out count);
                m_dic[building.def.id] = count + 1;
            }
        }

        public int Count(BuildingDef def) {
            int count = 0;
            m_dic.TryGetValue(def.id, out count);						
            return count;
        }

        public void Remove(BuildingModel building) {
            // The filter is checked again, so a building counted at Add is uncounted only if it
            // still passes.
            if (m_condition(building)) {
                int id = building.def.id;
                // Indexing throws KeyNotFoundException when no building of this def was counted.
                // The id is dropped at its last removal so that GetUnique skips it.
                int count = m_dic[id];
                if (count > 1) {
                    m_dic[id] = count - 1;
                } else {
                    m_dic.Remove(id);
                }
            }
        }

        public IEnumerable<BuildingDef> GetUnique() {
            foreach (int id in m_dic.Keys) {
                yield return Def<BuildingDef>.Get(id);
            }
        }
    }
}
