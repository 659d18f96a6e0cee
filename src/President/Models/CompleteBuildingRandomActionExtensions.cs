/*
 * Builds a completion action from a source building and a target building and runs it for the
 * user.
 */
namespace President.Models
{
	
	/// <summary>
	/// アクティブスキルの建物建築完了アクション
	/// </summary>
	internal static class CompleteBuildingRandomActionExtensions
	{
	    /// <summary>
	    /// ランダム
	    /// </summary>
	    public static CompleteBuildingRandomAction GetCompleteBuildingRandomActiveSkill (this IHasUserExecutor user, BuildingModel building, BuildingModel targetBuilding)
		{
			var action = new CompleteBuildingRandomAction (building, targetBuilding);
			
			// The executor's return value is dropped; the caller gets back the same action
			// instance that was built.
			UserActionExecutions.Execute<CompleteBuildingRandomAction> (user, action);
			return action;
		}
	}
}
