
/*
 * Executes a BuildingLeftAction for the building and returns the result of Execute.
 */
namespace President.Models
{
	internal static class BuildingLeftActionExtensions
	{
		public static BuildingLeftAction LeftBuilding(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BuildingLeftAction(model);
			return user.Execute(action);
		}
	}
}
