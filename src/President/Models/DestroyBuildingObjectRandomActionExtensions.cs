/*
 * Builds a DestroyBuildingObjectRandomAction from a building and a blank building, runs it through
 * UserActionExecutions.Execute for any IHasUserExecutor, and returns that call's result.
 */
using President.Models;

namespace President.Models
{
    static class DestroyBuildingObjectRandomActionExtensions
    {
        public static DestroyBuildingObjectRandomAction GetDestroyBuildingObjectRandomActiveSkill(this IHasUserExecutor user, BuildingModel building, BlankBuildingModel destroyBuilding)
        {
            return UserActionExecutions.Execute(user, new DestroyBuildingObjectRandomAction(building, destroyBuilding));
        }
    }
}
