/*
 * Starts a buyout of a target building and runs the action through UserActionExecutions.Execute. A
 * buyout can come from a branch building with StartBuyoutAction or directly from a user with
 * StartBuyoutByUserAction.
 */
using System;
using President.Models;

namespace Core
{
    static class BuyoutStartExtensions
    {
        public static StartBuyoutAction Buyout(this IHasUserExecutor user,
                                                                    BuildingModel target, BuildingModel branch, bool isBuyout, int coin, TimeSpan needTime)
        {
            var action = new StartBuyoutAction(target, branch, isBuyout, coin, needTime);
            return UserActionExecutions.Execute(user, action);
        }

        /// <summary>
        /// No branch is taken here; the action stores the user and passes null as the branch.
        /// </summary>
        public static StartBuyoutByUserAction BuyoutByUser(this UserModel user,
                                                                    BuildingModel target, bool isBuyout, int coin, TimeSpan needTime)
        {
            var action = new StartBuyoutByUserAction(target, user, isBuyout, coin, needTime);
            return UserActionExecutions.Execute(user, action);
        }
    }
}
