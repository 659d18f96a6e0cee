namespace President.Models
{
	/// <summary>
	/// メッセージ入力終了時に社会化プラグインに通知する
	/// </summary>
	internal static class SocialEndWriteMessageExtensions
	{
		/// <summary>
		/// Notifies the end write message.
		/// </summary>
		/// <returns>The end write message.</returns>
		/// <param name="user">User.</param>
		public static SocialEndWriteMessage NotifyEndWriteMessage (this IHasUserExecutor user)
		{
			var action = new SocialEndWriteMessage ();
			
			// This runs only on the social executor; any other executor returns null without
			// running the action.
			if (user.executor is President.Networking.SocialActionExecutor) {
				return UserActionExecutions.Execute<SocialEndWriteMessage> (user, action);
			} else {
				return null;
			}
		}
	}
}
