/*
 * Builds the gold-paid release action for the building and executes it for the user, returning the
 * typed result of UserActionExecutions.Execute.
 */
namespace President.Models
{
	/// <summary>
	/// 解放方法がマップ解放な建物を解放するアクション
	/// </summary>
	internal static class ReleaseObjectWithGoldActionExtensions
	{
		/// <summary>
		/// 建物を解放する
		/// </summary>
		public static ReleaseObjectWithGoldAction ReleaseWithGold (this IHasUserExecutor user, BuildingModel building)
		{
			return UserActionExecutions.Execute<ReleaseObjectWithGoldAction> (user, new ReleaseObjectWithGoldAction (building));
		}
	}
}
