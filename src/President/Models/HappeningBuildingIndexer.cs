/*
 * Gives UserBuildingIndexer a condition that selects buildings that have a happening.
 */
using President.Models.Defs;

namespace President.Models {
    public class HappeningBuildingIndexer : UserBuildingIndexer {
        public HappeningBuildingIndexer() : base(Cond) {}

        private static bool Cond(BuildingModel building) {
            return building.hasHappening;
        }
    }
}
