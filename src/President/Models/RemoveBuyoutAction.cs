/*
 * Removes a pending buyout without completing or cancelling it. PrepareImpl locks the model found
 * by GetBuyout. ExecuteImpl removes it from the session, unlocks it and marks the session dirty,
 * and returns false when the buyout can no longer be found.
 */
using System.Collections.Generic;
using Core;

namespace President.Models
{
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.Buyout_remove)]
    public class RemoveBuyoutAction : BuyoutAction
    {
        public RemoveBuyoutAction() { }
 
        public RemoveBuyoutAction(Buildings buildings, BuyoutBuildingModel model) : base(buildings, model)
        {
        }

        public override bool PrepareImpl(UserModel user)
        {
            var buyout = GetBuyout(user.buildings, currentSession.buyouts);
            buyout.Lock();

            return true;
        }
        
        public override bool ExecuteImpl(UserModel user)
        {
            var buyout = GetBuyout(user.buildings, currentSession.buyouts);

            if (buyout != null)
            {
                currentSession.buyouts.Remove(buyout);
                // This Unlock matches the Lock taken in PrepareImpl.
                buyout.Unlock();
                currentSession.SetDirty();
            } else
            {
                return false;
            }
            return true;
        }
    }
}
