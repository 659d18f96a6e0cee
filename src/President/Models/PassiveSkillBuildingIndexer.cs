/*
 * Selects buildings whose def lists at least one passive skill of type T, passing that test to
 * UserBuildingIndexer.
 */
using System.Linq;

namespace President.Models {
    public class PassiveSkillBuildingIndexer<T> : UserBuildingIndexer {
        public PassiveSkillBuildingIndexer() : base(Cond) {}

        private static bool Cond(BuildingModel building) {
            // A null or empty skill list selects nothing.
            if (building.def.passiveSkills.IsNullOrEmpty()) return false;
            return building.def.passiveSkills.OfType<T>().Any();
        }
    }
}
