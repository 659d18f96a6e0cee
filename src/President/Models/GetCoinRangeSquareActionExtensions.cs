/*
 * Wraps a building in a GetCoinRangeSquareAction and returns what UserActionExecutions.Execute
 * yields for the user.
 */
namespace President.Models
{
    static class GetCoinRangeSquareActionExtensions
    {
        public static GetCoinRangeSquareAction GetCoinRangeSquare(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinRangeSquareAction(building));
        }
    }
}
