namespace President.Models
{
	/// <summary>
	/// メッセージ入力開始時に社会化プラグインに通知する
	/// </summary>
	internal static class SocialBeginWriteMessageExtensions
	{
		/// <summary>
		/// Notifies the begin write message.
		/// </summary>
		/// <returns>The begin write message.</returns>
		/// <param name="user">User.</param>
		public static SocialBeginWriteMessage NotifyBeginWriteMessage (this IHasUserExecutor user)
		{
			var action = new SocialBeginWriteMessage ();
			
			// This runs only on the social executor; any other executor returns null without
			// running the action.
			if (user.executor is President.Networking.SocialActionExecutor) {
				return UserActionExecutions.Execute<SocialBeginWriteMessage> (user, action);
			} else {
				return null;
			}
		}
	}
}
