/*
 * Wraps a building in a GetCoinTotalPeopleAction and returns what UserActionExecutions.Execute
 * yields for the user.
 */
namespace President.Models
{
    static class GetCoinTotalPeopleActionExtensions
    {
        public static GetCoinTotalPeopleAction GetCoinTotalPeople(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinTotalPeopleAction(building));
        }
    }
}
