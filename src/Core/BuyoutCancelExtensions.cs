/*
 * Cancels a buyout through UserActionExecutions.Execute. It runs CancelBuyoutAction, or the
 * CancelBuyoutByUserAction subclass when the current session's area setting has buyoutByUser set.
 */
using President.Models;

namespace Core
{
    static class BuyoutCancelExtensions
    {
        public static CancelBuyoutAction BuyoutCancel(this UserModel user, BuyoutBuildingModel model)
        {
            CancelBuyoutAction action = !Session.current.areaSetting.buyoutByUser
                ? new CancelBuyoutAction(user.buildings, model, user)
                : ((CancelBuyoutAction)new CancelBuyoutByUserAction(user.buildings, model, user));
            return UserActionExecutions.Execute(user, action);
        }
    }
}
