/*
 * Builds a completion action for a user surprise id addressed to another user's id and executes it
 * for the acting user, returning the typed result.
 */
namespace President.Models
{
	/// <summary>
	/// サプライズ完了するアクション
	/// </summary>
	internal static class SurpriseCompleteActionExtensions
	{
		
		/// <summary>
		/// 指定したサプライズを完了させる
		/// </summary>
		public static SurpriseCompleteAction OnCompleteSurprise (this IHasUserExecutor user,
		                                                         int userSurpriseId,
		                                                         int toUserId)
		{
			var action = new SurpriseCompleteAction (userSurpriseId, toUserId);
			return UserActionExecutions.Execute<SurpriseCompleteAction> (user, action);
		}
	}
}
