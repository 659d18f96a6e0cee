/*
 * Executes a BoostCoinAction for the building and returns the result of Execute.
 */
namespace President.Models
{
	internal static class BoostCoinActionExtensions
	{
		public static BoostCoinAction BoostCoin(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BoostCoinAction(model);
			return user.Execute(action);
		}
	}
}
