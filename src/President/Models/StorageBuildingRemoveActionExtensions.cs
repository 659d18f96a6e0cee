/*
 * Builds a StorageBuildingRemoveAction from the def's Reference, the x and y values and a rotate
 * flag, and returns what UserActionExecutions.Execute yields.
 */
using President.Models.Defs;

namespace President.Models
{
    static class StorageBuildingRemoveActionExtensions
    {
        public static StorageBuildingRemoveAction Restore(this IHasUserExecutor user, BuildingParameterDef building, int x, int y, bool rotate)
        {
            var action = new StorageBuildingRemoveAction(building.Reference, x, y, rotate);
            return UserActionExecutions.Execute(user, action);
        }
    }
}
