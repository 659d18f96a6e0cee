/*
 * Executes a FasterBuildingCompleteWithTicketAction with its price and returns that action itself,
 * rather than the result of Execute.
 */
namespace President.Models
{
	internal static class FasterBuildingCompleteWithTicketActionExtensions
	{
		public static FasterBuildingCompleteWithTicketAction FasterComplete(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null)
		{
			var action = new FasterBuildingCompleteWithTicketAction(model, price);
			user.Execute(action);
			return action;
		}
	}
}
