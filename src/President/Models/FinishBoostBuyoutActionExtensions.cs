/*
 * Builds the boost-completion action from a building and its buyout model and runs it through
 * UserActionExecutions.Execute for the user, returning the typed result.
 */
namespace President.Models
{
	
	/// <summary>
	/// 立ち退きブーストアクション
	/// </summary>
	internal static class FinishBoostBuyoutActionExtensions
	{
		/// <summary>
		/// 立ち退きを確定させる
		/// </summary>
		/// <param name="user">対象ユーザー</param>
		/// <param name="building">移動対象の立ち退きにかかっている施設</param>
		/// <param name="buyoutModel">移動対象の立ち退きモデル</param>
		public static FinishBoostBuyoutAction BoostBuyoutComplete (this UserModel user,
		                                                           BuildingModel building,
		                                                           BuyoutBuildingModel buyoutModel)
		{
			// Only the building and buyout model go to the constructor; the user is used just for
			// execution.
			var action = new FinishBoostBuyoutAction (building, buyoutModel);
			return UserActionExecutions.Execute<FinishBoostBuyoutAction> (user, action);
		}
	}
	
}
