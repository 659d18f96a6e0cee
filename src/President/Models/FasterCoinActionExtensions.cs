/*
 * Executes a FasterCoinAction with the building and price, and returns the result of Execute.
 */
namespace President.Models
{
	internal static class FasterCoinActionExtensions
	{
		public static FasterCoinAction FasterCoin(this IHasUserExecutor user, BuildingModel model, PriceModel price)
		{
			var action = new FasterCoinAction(model, price);
			return user.Execute(action);
		}
	}
}
