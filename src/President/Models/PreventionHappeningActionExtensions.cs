/*
 * Wraps a reserved happening in a prevention action and executes it for the user, returning the
 * typed result of UserActionExecutions.Execute.
 */
namespace President.Models
{
	/// <summary>
	/// いたずら防止アクション
	/// </summary>
	internal static class PreventionHappeningActionExtensions
	{
		
		/// <summary>
		/// いたずら防止する
		/// </summary>
		public static PreventionHappeningAction PreventionHappening (
			this IHasUserExecutor user,
			HappeningReservedModel reserve
		)
		{
			var action = new PreventionHappeningAction (reserve);
			return UserActionExecutions.Execute<PreventionHappeningAction> (user, action);
		}
	}
}
