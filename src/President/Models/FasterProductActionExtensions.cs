/*
 * Executes a FasterProductAction with the building and price, and returns the result of Execute.
 */
namespace President.Models
{
	internal static class FasterProductActionExtensions
	{
		public static FasterProductAction FasterProduct(this IHasUserExecutor user, BuildingModel model, PriceModel price)
		{
			var action = new FasterProductAction(model, price);
			return user.Execute(action);
		}
	}
}
