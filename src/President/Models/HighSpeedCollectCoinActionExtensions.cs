/*
 * Wraps a building in a HighSpeedCollectCoinAction and returns what UserActionExecutions.Execute
 * yields for the user.
 */
namespace President.Models
{
    static class HighSpeedCollectCoinActionExtensions
    {
        public static HighSpeedCollectCoinAction HighSpeedCollectCoin(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new HighSpeedCollectCoinAction(building));
        }
    }
}
