/*
 * Runs a PresidentAction through the user's executor with its proxy user, returning the action
 * itself.
 */
namespace President.Models
{
	public static class UserActionExecutions
	{
		public static T Execute<T>(this IHasUserExecutor user, T action) where T : PresidentAction {
			user.executor.Execute(user.GetProxyUser(), action);
			return action;
		}
	}
}
