/*
 * Builds a tap action carrying the surprise id, the receiving user id and a tap count, then
 * executes it for the user.
 */
namespace President.Models
{
	/// <summary>
	/// サプライズオブジェクトが押下されたアクション
	/// </summary>
	internal static class SurpriseTapActionExtensions
	{
		/// <summary>
		/// 指定したユーザーのサプライズオブジェクトが押下されたという通知を送る
		/// </summary>
		public static SurpriseTapAction SurpriseObjectTapped (this IHasUserExecutor user, int userSurpriseId, int toUserId, int count)
		{
			var action = new SurpriseTapAction (userSurpriseId, toUserId, count);
			return UserActionExecutions.Execute<SurpriseTapAction> (user, action);
		}
	}
}
