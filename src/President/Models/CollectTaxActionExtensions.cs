/*
 * Creates a tax-collection action for one building and hands it to UserActionExecutions.Execute,
 * returning the typed result of that call.
 */
namespace President.Models
{
	
	/// <summary>
	/// 公共事業で使用した税金を回収するアクション
	/// </summary>
	internal static class CollectTaxActionExtensions
	{
		/// <summary>
		/// 公共事業で使用した税金を回収する
		/// </summary>
		public static CollectTaxAction CollectTax (this IHasUserExecutor user, BuildingModel building)
		{
			return UserActionExecutions.Execute<CollectTaxAction> (
				user,
				new CollectTaxAction (building));
		}
	}
}
