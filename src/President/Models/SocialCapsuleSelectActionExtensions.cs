namespace President.Models
{
	/// <summary>
	/// 保留中の訪問者のカプセルを開いた後に書き込み対象として開く
	/// </summary>
	internal static class SocialCapsuleSelectActionExtensions
	{
		/// <summary>
		/// Selects the capsule.
		/// </summary>
		/// <returns>The capsule.</returns>
		/// <param name="user">User.</param>
		/// <param name="itemId">Item identifier.</param>
		public static SocialCapsuleSelectAction SelectCapsule (this IHasUserExecutor user, int itemId)
		{
			// Opens a held visitor's capsule as the target for writing, by its item id.
			var action = new SocialCapsuleSelectAction (itemId);
			return UserActionExecutions.Execute<SocialCapsuleSelectAction> (user, action);
		}
	}
}
