/*
 * Builds a send action from a user happening id and executes it for the user, returning the result
 * of UserActionExecutions.Execute.
 */
namespace President.Models
{
	/// <summary>
	/// いたずら修復するアクション
	/// </summary>
	internal static class SendHappeningActionExtensions
	{
		/// <summary>
		/// 修復アクションをする
		/// </summary>
		public static SendHappeningAction SendHappening (this IHasUserExecutor user, int userHappeningId)
		{
			var action = new SendHappeningAction (userHappeningId);
			return UserActionExecutions.Execute<SendHappeningAction> (user, action);
		}
	}
}
