namespace President.Models
{
	
	/// <summary>
	/// 建物の完成時間をブーストするアクション
	/// </summary>
	internal static class BoostBuildingCompleteTimeActionExtensions
	{
		/// <summary>
		/// 建物の完成時間をブーストする
		/// </summary>
		public static BoostBuildingCompleteTimeAction BoostCompleteBuildings (this IHasUserExecutor user, BuildingModel building)
		{
			// Speeds up the completion time of buildings, with the given building as the source.
			return UserActionExecutions.Execute<BoostBuildingCompleteTimeAction> (
				user,
				new BoostBuildingCompleteTimeAction (building));
		}
	}
}
