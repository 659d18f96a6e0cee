/*
 * Indexes buildings that have an active skill, passing that test to UserBuildingIndexer as its
 * filter.
 */
using President.Models.Defs;
using Core;

namespace President.Models
{
    public class ActiveSkillBuildingIndexer : UserBuildingIndexer
    {
        public ActiveSkillBuildingIndexer() : base(Cond) {}
        static bool Cond(BuildingModel building) { return building.HasActiveSkill(); }
    }
}
