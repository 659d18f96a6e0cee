/*
 * Takes a grid visitor, passes only its model id to a fall-down action, and executes that action
 * for the user.
 */
namespace President.Models
{
	using Grid;
	
	/// <summary>
	/// 落下に関するアクション
	/// </summary>
	internal static class SocialFallDownVisitorActionExtensions
	{
		/// <summary>
		/// ビジターを落下させる
		/// </summary>
		public static SocialFallDownAction FallDownVisitor (this IHasUserExecutor user, Visitor v)
		{
			var action = new SocialFallDownAction (v.model.id);
			return UserActionExecutions.Execute<SocialFallDownAction> (user, action);
		}
	}
}
