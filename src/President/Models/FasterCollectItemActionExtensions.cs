/*
 * Executes a FasterCollectItemAction with the building and price, and returns the result of
 * Execute.
 */
namespace President.Models
{
	internal static class FasterCollectItemActionExtensions
	{
		public static FasterCollectItemAction FasterCollectItem(this IHasUserExecutor user, BuildingModel model, PriceModel price)
		{
			var action = new FasterCollectItemAction(model, price);
			return user.Execute(action);
		}
	}
}
