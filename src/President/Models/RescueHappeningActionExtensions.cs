/*
 * Builds a rescue action for a building hit by a happening and executes it through
 * UserActionExecutions.Execute, returning the typed result.
 */
namespace President.Models
{
	/// <summary>
	/// 悪戯から建物を復活するアクション
	/// </summary>
	internal static class RescueHappeningActionExtensions
	{
		/// <summary>
		/// 建物復活アクションをする
		/// </summary>
		/// <returns>通信の管理をしてくれるオブジェクト</returns>
		public static RescueHappeningAction Rescue (this IHasUserExecutor user, BuildingModel model)
		{
			var action = new RescueHappeningAction (model);
			return UserActionExecutions.Execute<RescueHappeningAction> (user, action);
		}
	}
}
