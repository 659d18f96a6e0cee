/*
 * Tells whether a building has any ability, treating a null abilities list the same as an empty
 * one.
 */
using System.Linq;
using President.Models;

namespace Core
{
    static class AbilityExtensions
    {
        public static bool HasAbility(this BuildingModel building)
        {
            return building.abilities != null && building.abilities.Any();
        }
    }
}
