/*
 * Wraps a mission in an update action and runs it through UserActionExecutions.Execute, returning
 * that call's typed result.
 */
namespace President.Models
{
	/// <summary>
	/// 交通安全更新のアクション
	/// </summary>
	internal static class UpdateMissionActionExtensions
	{
		/// <summary>
		/// アクションの更新をする
		/// </summary>
		public static UpdateMissionAction UpdateMission (this IHasUserExecutor user, MissionModel mission)
		{
			var action = new UpdateMissionAction (mission);
			return UserActionExecutions.Execute<UpdateMissionAction> (user, action);
		}
	}
}
