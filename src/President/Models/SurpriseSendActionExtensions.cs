/*
 * Creates a send action from only the user surprise id and executes it for the user, returning the
 * typed result.
 */
namespace President.Models
{
	/// <summary>
	/// サプライズオブジェクト本体を押下するアクション
	/// </summary>
	internal static class SurpriseSendActionExtensions
	{
		/// <summary>
		/// 指定したユーザーのサプライズオブジェクトが押下されたという通知を送る
		/// </summary>
		public static SurpriseSendAction SurpriseSendActionTapped (this IHasUserExecutor user, int userSurpriseId)
		{
			var action = new SurpriseSendAction (userSurpriseId);
			return UserActionExecutions.Execute<SurpriseSendAction> (user, action);
		}
	}
}
