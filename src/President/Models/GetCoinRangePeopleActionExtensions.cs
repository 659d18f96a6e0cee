/*
 * Wraps a building in a GetCoinRangePeopleAction and returns what UserActionExecutions.Execute
 * yields for the user.
 */
namespace President.Models
{
    static class GetCoinRangePeopleActionExtensions
    {
        public static GetCoinRangePeopleAction GetCoinRangePeople(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinRangePeopleAction(building));
        }
    }
}
