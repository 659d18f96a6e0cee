/*
 * Builds a thank-you action for a target id but executes it only when the user's executor is a
 * SocialActionExecutor; otherwise returns null.
 */
namespace President.Models
{
	/// <summary>
	/// 来客のサンクスをする
	/// </summary>
	internal static class SocialThankYouActionExtensions
	{
		public static SocialThankYouAction VisitorThankYou (this IHasUserExecutor user, int target)
		{
			SocialThankYouAction action = new SocialThankYouAction (target);
			if (user.executor is President.Networking.SocialActionExecutor) {
				return UserActionExecutions.Execute<SocialThankYouAction> (user, action);
			} else {
				return null;
			}
		}
	}
}
