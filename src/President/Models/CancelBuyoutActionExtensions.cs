/*
 * Picks the by-user or plain cancel-buyout action from Session.current.areaSetting.buyoutByUser
 * and runs it for the user through UserActionExecutions.Execute, returning the typed result.
 */
namespace President.Models
{
	
	internal static class CancelBuyoutActionExtensions
	{
		public static CancelBuyoutAction BuyoutCancel (this UserModel user, BuyoutBuildingModel model)
		{
			CancelBuyoutAction action;
			if (Session.current.areaSetting.buyoutByUser) {
				action = new CancelBuyoutByUserAction (user.buildings, model, user);
			} else {
				action = new CancelBuyoutAction (user.buildings, model, user);
			}
			return UserActionExecutions.Execute<CancelBuyoutAction> (user, action);
		}
	}
}
