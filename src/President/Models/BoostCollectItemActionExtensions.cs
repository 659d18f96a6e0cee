/*
 * Executes a BoostCollectItemAction for the building and returns the result of Execute.
 */
namespace President.Models
{
	internal static class BoostCollectItemActionExtensions
	{
		public static BoostCollectItemAction BoostCollectItem(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BoostCollectItemAction(model);
			return user.Execute(action);
		}
	}
}
