/*
 * Builds a FinishBoostBuyoutAction for the building and buyout, runs it for the user through
 * UserActionExecutions.Execute and returns what Execute returns.
 */
using President.Models;

namespace Core
{
    static class BoostBuyoutCompleteExtensions
    {
        public static FinishBoostBuyoutAction BoostBuyoutComplete(this UserModel user, BuildingModel building, BuyoutBuildingModel buyoutModel)
        {
            var f = new FinishBoostBuyoutAction(building, buyoutModel);
            return UserActionExecutions.Execute(user, f);
        }
    }
}
