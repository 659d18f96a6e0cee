/*
 * Keeps each building's roadsConnected equal to the number of its neighbors that are roads or
 * bridges, updating both sides of every adjacency as buildings come and go.
 */
using President.Models.Defs;
using UnityEngine;

namespace President.Models {
    public class ConnectedToRoadCalculator : IUserBuildingIndexer {
        public ConnectedToRoadCalculator(Buildings buildings) {
        }

        public void Dispose() {
        }

        public void Add(BuildingModel building) {
            // Both directions are handled per pair: a house beside one road gets +1, and two
            // adjacent roads each get +1. Remove reverses this and needs the same neighborings as
            // at Add.
            foreach (var neighboring in building.neighborings) {
                if (building.IsRoad() || building.IsBridge())
                    neighboring.roadsConnected++;
                if (neighboring.IsRoad() || neighboring.IsBridge())
                    building.roadsConnected++;
            }
        }

        public void Remove(BuildingModel building) {
            foreach (var neighboring in building.neighborings) {
                if (building.IsRoad() || building.IsBridge())
                    neighboring.roadsConnected--;
                if (neighboring.IsRoad() || neighboring.IsBridge())
                    building.roadsConnected--;
            }
        }
    }
}
