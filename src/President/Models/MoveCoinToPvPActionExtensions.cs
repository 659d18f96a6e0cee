/*
 * Wraps a building and a coin amount in a MoveCoinToPvPAction and returns what
 * UserActionExecutions.Execute yields.
 */
namespace President.Models
{
    static class MoveCoinToPvPActionExtensions
    {
        public static MoveCoinToPvPAction MoveCoinToPvP(this IHasUserExecutor user, BuildingModel building, int coin)
        {
            return UserActionExecutions.Execute(user, new MoveCoinToPvPAction(building, coin));
        }
    }
}
