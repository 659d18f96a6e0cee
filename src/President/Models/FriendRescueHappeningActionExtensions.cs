/*
 * Builds a rescue-support action from a building and a repeat count and executes it for the user;
 * the count reaches the action unchanged.
 */
namespace President.Models
{
	
	/// <summary>
	/// 消火サポートするアクション
	/// </summary>
	internal static class FriendRescueHappeningActionExtensions
	{
		/// <summary>
		/// 指定された回数分消火サポートする
		/// </summary>
		public static FriendRescueHappeningAction SupportHappening (
			this IHasUserExecutor user,
			BuildingModel model,
			int count
		)
		{
			FriendRescueHappeningAction action = new FriendRescueHappeningAction (model, count);
			return UserActionExecutions.Execute<FriendRescueHappeningAction> (user, action);
		}
	}
}
