/*
 * Builds an HP-reduction action for one building and runs it through UserActionExecutions.Execute,
 * returning that call's typed result.
 */
namespace President.Models
{
	
	/// <summary>
	/// いたずら修復のHP減らすアクション
	/// </summary>
	internal static class ReduceHappeningHPActionExtensions
	{
		public static ReduceHappeningHPAction ReduceHappeningHPSkill (this UserModel user, BuildingModel building)
		{
			ReduceHappeningHPAction action = new ReduceHappeningHPAction (building);
			
			return UserActionExecutions.Execute<ReduceHappeningHPAction> (user, action);
		}
	}
}
