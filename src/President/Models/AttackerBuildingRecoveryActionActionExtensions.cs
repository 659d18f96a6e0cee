/*
 * Executes an AttackerBuildingRecoveryAction for the given building and returns the result of
 * Execute.
 */
namespace President.Models
{
	internal static class AttackerBuildingRecoveryActionActionExtensions
	{
		public static AttackerBuildingRecoveryAction RecoveryBuilding(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new AttackerBuildingRecoveryAction(model);
			return user.Execute(action);
		}
	}
}
