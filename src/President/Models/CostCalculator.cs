/*
 * Keeps a running total of GetCost per building group, so GetCurrent can tell what all present
 * buildings in a def's group cost together. Buildings with no group are ignored.
 */
using System.Collections.Generic;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class CostCalculator : IUserBuildingIndexer {
        private Dictionary<int, int> m_buildingCosts = new Dictionary<int, int>();

        public CostCalculator() {
        }

        public void Dispose() {
            m_buildingCosts.Clear();
            m_buildingCosts = null;
        }

        public void Add(BuildingModel building) {
            int? group = Core.BuildingGroupExtensions.GetGroup(building);
            if (group != null) {
                int count = 0;
                m_buildingCosts.TryGetValue(group.Value, out count);
                // Example: group 3 holding buildings costing 100 and 50 totals 150; removing the
                // first leaves 50.
                m_buildingCosts[group.Value] = count + building.GetCost();
            }
        }

        public void Remove(BuildingModel building) {
            int? group = Core.BuildingGroupExtensions.GetGroup(building);
            if (group != null) {
                int count = 0;
                m_buildingCosts.TryGetValue(group.Value, out count);
                // The entry is kept at zero after the last removal rather than deleted.
                m_buildingCosts[group.Value] = count - building.GetCost();
            }
        }

        /// <summary>
        /// A def with no group reports 0.
        /// </summary>
        public int GetCurrent(BuildingDef def) {
            int? group = Core.BuildingGroupExtensions.GetGroup(def);
            if (group != null) {
                int count = 0;
                m_buildingCosts.TryGetValue(group.Value, out count);
                return count;
            }
            return 0;
        }
    }
}
