
/*
 * Executes a BoostProductAction for the building and returns the result of Execute.
 */
namespace President.Models
{
	internal static class BoostProductActionExtensions
	{
		public static BoostProductAction BoostProduct(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BoostProductAction(model);
			return user.Execute(action);
		}
	}
}
