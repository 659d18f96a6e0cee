namespace President.Models
{
	
	/// <summary>
	/// 地域立ち退きコインを変更させるアクション
	/// </summary>
	internal static class ChangeBuyoutCoinActionExtensions
	{
		/// <summary>
		/// 地域立ち退きコイン変更アクション
		/// </summary>
		public static ChangeBuyoutCoinAction SetChangeBuyoutArea (this IHasUserExecutor user,
		                                                         BuildingModel building,
		                                                         RectArea area)
		{
			// Changes the buyout coin in the given area, with the building as the source.
			return UserActionExecutions.Execute<ChangeBuyoutCoinAction> (
				user,
				new ChangeBuyoutCoinAction (building, area));
		}
	}
}
