namespace President.Models
{
	
	/// <summary>
	/// 地域施設の振興を行うアクション
	/// </summary>
	internal static class AreaBuildingBoostCoinActionExtensions
	{
		/// <summary>
		/// 対象地域の収入を増やす
		/// </summary>
		public static AreaBuildingBoostCoinAction AreaBuildingBoostCoin (
			this IHasUserExecutor user,
			BuildingModel building,
			RectArea area)
		{
			// Raises income in the given area, with the building as the source.
			return UserActionExecutions.Execute<AreaBuildingBoostCoinAction> (user,
				new AreaBuildingBoostCoinAction (building, area));
		}
	}
}
