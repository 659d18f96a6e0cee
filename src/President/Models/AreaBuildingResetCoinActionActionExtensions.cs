namespace President.Models
{
	
	/// <summary>
	/// 影響地域の収入をリセットするアクション
	/// </summary>
	internal static class AreaBuildingResetCoinActionActionExtensions
	{
		/// <summary>
		///  影響地域の収入をリセットする
		/// </summary>
		public static AreaBuildingResetCoinAction AreaBuildingResetCoin (
			this IHasUserExecutor user,
			BuildingModel building,
			RectArea area)
		{
			// Resets income in the given area, with the building as the source.
			return UserActionExecutions.Execute<AreaBuildingResetCoinAction> (
				user,
				new AreaBuildingResetCoinAction (building, area));
		}
	}
	
}
