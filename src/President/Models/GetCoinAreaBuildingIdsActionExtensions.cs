/*
 * Wraps a building in a GetCoinAreaBuildingIdsAction and returns the action that
 * UserActionExecutions.Execute gives back for this user.
 */
namespace President.Models
{
    static class GetCoinAreaBuildingIdsActionExtensions
    {
        public static GetCoinAreaBuildingIdsAction GetCoinAreaBuildingsSkill(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinAreaBuildingIdsAction(building));
        }
    }
}
