/*
 * Starts item production on a building for a chosen product definition, either plainly or paid
 * with gold; neither method checks the price, so the caller decides which to call.
 */
namespace President.Models
{
	/// <summary>
	/// アイテム生産を開始するアクション
	/// </summary>
	internal static class StartProductItemActionExtensions
	{
		/// <summary>
		/// アイテム生産開始を実行する
		/// </summary>
		public static StartProductItemAction ProduceStart (
			this IHasUserExecutor user, BuildingModel model, Defs.BuildingProductItemDef productItem)
		{
			var action = new StartProductItemAction (model, productItem);
			return UserActionExecutions.Execute<StartProductItemAction> (user, action);
		}
		
		/// <summary>
		/// ゴールド使用
		/// </summary>
		public static StartProductItemWithGoldAction ProduceStartWithGold (
			this IHasUserExecutor user, PriceModel price, BuildingModel model, Defs.BuildingProductItemDef productItem)
		{
			// The price comes first here; the plain method takes no price at all.
			var action = new StartProductItemWithGoldAction (price, model, productItem);
			return UserActionExecutions.Execute<StartProductItemWithGoldAction> (user, action);
		}
	}
}
