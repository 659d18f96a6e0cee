/*
 * Indexes a user's buildings that have at least one ability, and flattens those buildings'
 * abilities into one sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using Core;

namespace President.Models
{
    public class AbilitiedBuildingIndexer : UserBuildingIndexer
    {
        public AbilitiedBuildingIndexer() : base(Cond) {}
        /// <summary>
        /// Buildings whose abilities list is null or empty fail this filter.
        /// </summary>
        static bool Cond(BuildingModel building) { return building.HasAbility(); }
        public IEnumerable<BuildingAbilityModel> GetAvailableAbilities(UserModel user) { return this[user].SelectMany(x=>x.abilities); }
    }
}
