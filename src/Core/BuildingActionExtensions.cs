/*
 * Entry points for building purchases. Build chooses between the gold and non-gold start-building
 * actions and runs the chosen action through UserActionExecutions. IsBuyable checks the user's
 * per-building purchase limit in the current session.
 */
using President.Models;
using Defs = President.Models.Defs;

namespace Core
{
    static class BuildingActionExtensions
    {
        public static PresidentAction Build(this IHasUserExecutor user, PriceModel price, Defs.StoreBuildingDef store, int x, int y, bool rotate, bool freeBuy = false)
        {
            PresidentAction action = null;
            // Any positive gold in the price selects StartBuildingWithGoldAction; a price with
            // zero or negative gold uses StartBuildingAction.
            if (price.gold > 0)
            {
                action = new StartBuildingWithGoldAction(price, store, x, y, rotate, freeBuy);
            }
            else
            {
                action = new StartBuildingAction(price, store, x, y, rotate, freeBuy);
            }
            return UserActionExecutions.Execute(user, action);
        }

        public static CheckBuyableResult IsBuyable(this UserModel user, IBuildingStoreItem store)
        {
            // The remaining count is checked only when a limit exists, and zero or below fails. A
            // store item with no limit therefore always succeeds.
            if (user.HasBuyableLimit(store.building, Session.current, null))
            {
                int buyNum = user.GetBuyableNum(store.building, Session.current, null);
                if (buyNum <= 0)
                {
                    return CheckBuyableResult.FailedByLimit;
                }
            }

            return CheckBuyableResult.Succeeded;
        }
    }
}
