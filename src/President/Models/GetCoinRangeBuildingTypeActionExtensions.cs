/*
 * Wraps a building in a GetCoinRangeBuildingTypeAction and returns the action that
 * UserActionExecutions.Execute gives back for this user.
 */
namespace President.Models
{
    static class GetCoinRangeBuildingTypeActionExtensions
    {
        public static GetCoinRangeBuildingTypeAction GetCoinBuildingTypesSkill(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinRangeBuildingTypeAction(building));
        }
    }
}
