/*
 * Builds an open action from the surprise id and the parent user id, in that order, and executes
 * it through UserActionExecutions.Execute for the acting user, returning the typed result.
 */
namespace President.Models
{
	/// <summary>
	/// サプライズを開封するアクション
	/// </summary>
	internal static class SurpriseOpenActionExtensions
	{
		
		/// <summary>
		/// サプライズを開封する
		/// </summary>
		/// <param name="user">操作者</param>
		/// <param name="userSurpriseId">開封するサプライズ</param>
		/// <param name="toUserId">親のユーザーの識別子</param>
		public static SurpriseOpenAction OnOpenSurprise (this IHasUserExecutor user,
		                                                         int userSurpriseId,
		                                                         int toUserId)
		{
			var action = new SurpriseOpenAction (userSurpriseId, toUserId);
			return UserActionExecutions.Execute<SurpriseOpenAction> (user, action);
		}
	}
}
