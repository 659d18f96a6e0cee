/*
 * Builds an OpposedBuyoutAction for the buyout and for the building whose skill cool time it
 * starts, then runs it for the user through UserActionExecutions.Execute.
 */
using President.Models;

namespace Core
{
    static class BuyoutOpposedExtensions
    {
        public static OpposedBuyoutAction BuyoutOpposed(this UserModel user, BuyoutBuildingModel buyout, BuildingModel building)
        {
            var action = new OpposedBuyoutAction(buyout, building, user);
            return UserActionExecutions.Execute(user, action);
        }
    }
}
