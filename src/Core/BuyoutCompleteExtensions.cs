/*
 * Completes a buyout through UserActionExecutions.Execute, choosing FinishBuyoutByUserAction over
 * FinishBuyoutAction when the current area setting has buyoutByUser set. The resource argument is
 * passed on as the enough-resources flag.
 */
using President.Models;

namespace Core
{
    static class BuyoutCompleteExtensions
    {
        public static FinishBuyoutAction BuyoutComplete(this UserModel user, BuyoutBuildingModel model, bool resource)
        {
            FinishBuyoutAction action = !Session.current.areaSetting.buyoutByUser
                       ? new FinishBuyoutAction(user.buildings, model, resource, user)
                       : ((FinishBuyoutAction)new FinishBuyoutByUserAction(user.buildings, model, resource, user));
            return UserActionExecutions.Execute(user, action);
        }
    }
}
