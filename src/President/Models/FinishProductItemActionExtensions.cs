/*
 * Creates a production-finish action for one building and runs it via
 * UserActionExecutions.Execute, returning the typed result of that call.
 */
namespace President.Models
{
	/// <summary>
	/// 製造完了するアクション
	/// </summary>
	internal static class FinishProductItemActionExtensions
	{
		/// <summary>
		/// 完成して取得可能に
		/// </summary>
		public static FinishProductItemAction ProduceComplete (this IHasUserExecutor user, BuildingModel model)
		{
			var action = new FinishProductItemAction (model);
			return UserActionExecutions.Execute<FinishProductItemAction> (user, action);
		}
	}
}
