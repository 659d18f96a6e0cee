/*
 * Builds a move action from a visitor id and the destination building and executes it for the
 * user, returning the typed result of UserActionExecutions.Execute.
 */
namespace President.Models
{
	
	/// <summary>
	/// 来客移動アクション
	/// </summary>
	internal static class SocialMoveVisitorActionExtensions
	{
		/// <summary>
		/// 来客を移動させる
		/// </summary>
		/// <param name="visitoId">動かす来客</param>
		/// <param name="target">対象の建物</param>
		public static SocialMoveVisitorAction MoveVisitorTo (this IHasUserExecutor user, int visitoId, BuildingModel target)
		{
			SocialMoveVisitorAction action = new SocialMoveVisitorAction (visitoId, target);
			return UserActionExecutions.Execute<SocialMoveVisitorAction> (user, action);
		}
	}
}
