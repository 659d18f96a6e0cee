/*
 * Creates a release action for a single building and executes it for the user, returning the typed
 * result.
 */
namespace President.Models
{
	/// <summary>
	/// 解放方法がマップ解放な建物を解放するアクション
	/// </summary>
	internal static class ReleaseObjectActionExtensions
	{
		/// <summary>
		/// 建物を解放する
		/// </summary>
		public static ReleaseObjectAction Release (this IHasUserExecutor user, BuildingModel building)
		{
			return UserActionExecutions.Execute<ReleaseObjectAction> (user, new ReleaseObjectAction (building));
		}
	}
}
