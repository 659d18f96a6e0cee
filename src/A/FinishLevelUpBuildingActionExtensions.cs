using A;
using President.Models;

namespace A
{
	/// <summary>
	/// Every call creates and runs a new action, so calling it twice for one building sends two
	/// completions.
	/// </summary>
	internal static class FinishLevelUpBuildingActionExtensions
	{
		public static FinishLevelUpBuildingAction LevelUpComplete(this IHasUserExecutor user, BuildingModel model)
		{
			return user.Execute(new FinishLevelUpBuildingAction(model));
		}
	}
}
