/*
 * Executes a new BoostAllCoinAction built from action, not action itself, and returns the result
 * of Execute.
 */
namespace President.Models
{
	internal static class BoostAllCoinActionExtensions
	{
		public static BoostAllCoinAction BoostAllCoin(this IHasUserExecutor user, BoostAllCoinAction action)
		{
			return user.Execute(new BoostAllCoinAction(action));
		}
	}
}
