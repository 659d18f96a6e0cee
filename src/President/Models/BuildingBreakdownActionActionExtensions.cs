/*
 * Executes an AttackerBuildingBreakdownAction for the given building model and returns the result
 * of Execute.
 */
namespace President.Models
{
	internal static class BuildingBreakdownActionActionExtensions
	{
		public static AttackerBuildingBreakdownAction BreakdownBuilding(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new AttackerBuildingBreakdownAction(model);
			return user.Execute(action);
		}
	}
}
