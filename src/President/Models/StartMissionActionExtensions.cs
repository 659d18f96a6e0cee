namespace President.Models
{
	/// <summary>
	/// 交通安全開始のアクション
	/// </summary>
	internal static class StartMissionActionExtensions
	{
		/// <summary>
		/// アクションの開始
		/// </summary>
		public static StartMissionAction StartMission (this IHasUserExecutor user, MissionModel mission)
		{
			// Starts the given mission through the executor and returns the action that was run.
			var action = new StartMissionAction (mission);
			return UserActionExecutions.Execute<StartMissionAction> (user, action);
		}
	}
}
