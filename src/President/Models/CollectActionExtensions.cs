/*
 * Executes a CollectAction for the building and returns the result of Execute.
 */
namespace President.Models
{
	internal static class CollectActionExtensions
	{
		public static CollectAction Collect(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new CollectAction(model);
			return user.Execute(action);
		}
	}
}
