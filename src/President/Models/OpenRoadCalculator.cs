/*
 * Counts, in blocksClosed, the occupied cells next to each building. Placing a building adds one
 * to both buildings for each such neighbor position, and removing it takes that away.
 */
using UnityEngine;

namespace President.Models {
    public class OpenRoadCalculator : IUserBuildingIndexer {
        private Buildings m_buildings;

        public OpenRoadCalculator(Buildings buildings) {
            m_buildings = buildings;
        }

        public void Dispose() {
            m_buildings = null;
        }

        public void Add(BuildingModel building) {
            foreach (Vector2 pos in building.GetNeighboringPositions()) {
                BuildingModel buddy = m_buildings.GetAt(pos);
                if (buddy != null) {
                    // A neighbor touching several of these positions adds once per position.
                    // Remove returns to the old counts only when it finds the same buildings where
                    // Add did.
                    buddy.blocksClosed += 1;
                    building.blocksClosed += 1;
                }
            }
        }

        public void Remove(BuildingModel building) {
            foreach (Vector2 pos in building.GetNeighboringPositions()) {
                BuildingModel buddy = m_buildings.GetAt(pos);
                if (buddy != null) {
                    buddy.blocksClosed -= 1;
                    building.blocksClosed -= 1;
                }
            }
        }
    }
}
