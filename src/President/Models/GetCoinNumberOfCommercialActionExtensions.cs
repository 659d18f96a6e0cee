/*
 * Wraps a building in a GetCoinNumberOfCommercialAction and returns the action that
 * UserActionExecutions.Execute gives back for this user.
 */
namespace President.Models
{
    static class GetCoinNumberOfCommercialActionExtensions
    {
        public static GetCoinNumberOfCommercialAction GetCoinNumberOfCommercial(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinNumberOfCommercialAction(building));
        }
    }
}
