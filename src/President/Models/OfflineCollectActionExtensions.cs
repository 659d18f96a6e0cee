/*
 * Builds an offline-collection action from a building and the elapsed TimeSpan and runs it through
 * UserActionExecutions.Execute, returning the typed result.
 */
namespace President.Models
{
	using System;
	
	/// <summary>
	/// オフライン時の戻り値を反映するアクション
	/// </summary>
	internal static class OfflineCollectActionExtensions
	{
		/// <summary>
		/// 反映する
		/// </summary>
		public static OfflineCollectAction CollectOffline (
			this IHasUserExecutor user,
			BuildingModel model,
			TimeSpan time
		)
		{
			OfflineCollectAction action = new OfflineCollectAction (model, time);
			return UserActionExecutions.Execute<OfflineCollectAction> (user, action);
		}
	}
}
