/*
 * Executes an AttackerReportDefenseBuildingAction for building and target, and returns the result
 * of Execute.
 */
namespace President.Models
{
	internal static class AttackerReportDefenseBuildingActionExtensions
	{
		public static AttackerReportDefenseBuildingAction ReportDefenseBuilding(this IHasUserExecutor user, BuildingModel building, BuildingModel target)
		{
			var action = new AttackerReportDefenseBuildingAction(building, target);
			return user.Execute(action);
		}
	}
}
