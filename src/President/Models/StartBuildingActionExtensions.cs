/*
 * Starts new construction and checks purchase limits. Build chooses the gold or plain start action
 * from the price, and IsBuyable consults the user's buyable limit for the store's building in the
 * current session.
 */
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// 新規建築アクション
	/// </summary>
	internal static class StartBuildingActionExtensions
	{
		/// <summary>
		/// 建築アクション
		/// </summary>
		/// <param name="user">実行者</param>
		public static PresidentAction Build (this IHasUserExecutor user, PriceModel price, StoreBuildingDef store, int x, int y, bool rotate, bool freeBuy = false)
		{
			PresidentAction action = null;
			// Any gold above zero after the int cast picks the gold variant; both get the same
			// position, rotation and free-buy flag.
			if ((int)price.gold > 0) {
				action = new StartBuildingWithGoldAction (
					price, store, x, y, rotate, freeBuy
				);
			} else {
				
				action = new StartBuildingAction (
					price, store, x, y, rotate, freeBuy
				);
			}
			
			return UserActionExecutions.Execute<PresidentAction> (user, action);
		}
		
		/// <summary>
		/// 新規建物が購入可能か
		/// </summary>
		public static CheckBuyableResult IsBuyable (this UserModel user, IBuildingStoreItem store)
		{
			if (user.HasBuyableLimit (store.building, Session.current)) {
				var count = user.GetBuyableNum (store.building, Session.current);
				
				// With a limit and a remaining count of zero or below the purchase fails; a
				// building without a limit always succeeds.
				if (count <= 0) {
					return CheckBuyableResult.FailedByLimit;
				}
				
			}
			
			return CheckBuyableResult.Succeeded;
		}
	}
}
