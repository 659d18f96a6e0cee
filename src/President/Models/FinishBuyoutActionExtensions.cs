/*
 * Picks the by-user or plain finish-buyout action from Session.current.areaSetting.buyoutByUser,
 * passing the resource flag through, and executes it as a FinishBuyoutAction for the user.
 */
namespace President.Models
{
	/// <summary>
	/// 立ち退きの確定アクション
	/// </summary>
	internal static class FinishBuyoutActionExtensions
	{
		public static FinishBuyoutAction BuyoutComplete (this UserModel user, BuyoutBuildingModel model, bool resource)
		{
			FinishBuyoutAction action;
			if (Session.current.areaSetting.buyoutByUser) {
				action = new FinishBuyoutByUserAction (user.buildings, model, resource, user);
			} else {
				action = new FinishBuyoutAction (user.buildings, model, resource, user);
			}
			return UserActionExecutions.Execute<FinishBuyoutAction> (user, action);
		}
	}
}
