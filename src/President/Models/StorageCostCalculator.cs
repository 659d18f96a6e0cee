/*
 * Keeps a per-group total of def cost times a count that callers change through Change. Unlike
 * CostCalculator, it is driven by defs and counts, not by building Add and Remove.
 */
using System.Collections.Generic;
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class StorageCostCalculator {
        private Dictionary<int, int> m_buildingCosts = new Dictionary<int, int>();

        public StorageCostCalculator() {
        }

        public void Change(BuildingDef building, int diffCount) {
            int? group = Core.BuildingGroupExtensions.GetGroup(building);
            if (group != null) {
                int count = 0;
                m_buildingCosts.TryGetValue(group.Value, out count);
                // Example: cost 40 with diffCount 3 adds 120, and a later diffCount of -1 leaves
                // 80. Defs with no group are ignored, and GetCurrent reports 0 for them.
                int newCount = count + building.cost * diffCount;
                m_buildingCosts[group.Value] = newCount;
            }
        }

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
