/*
 * Runs a mission completion action for the user unless the mission is already finished; nothing is
 * returned either way.
 */
namespace President.Models
{
	/// <summary>
	/// 交通安全例外のアクション
	/// </summary>
	internal static class FinishMissionActionExtensions
	{
		/// <summary>
		/// ミッションの完了
		/// </summary>
		public static void FinishMission (this IHasUserExecutor user, MissionModel model)
		{
			if (model.finished) {
				return;
			}
			
			var action = new FinishMissionAction (model);
			UserActionExecutions.Execute<FinishMissionAction> (user, action);
		}
	}
}
