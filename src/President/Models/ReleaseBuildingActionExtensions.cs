namespace President.Models
{
	
	/// <summary>
	/// 建物を解放するアクション
	/// </summary>
	internal static class ReleaseBuildingActionExtensions
	{
		/// <summary>
		/// 解放予約済建物を実際に解放する
		/// </summary>
		/// <param name="user">実行者</param>
		/// <param name="releaseId">解放の識別子</param>
		/// <returns>行動オブジェクト</returns>
		public static ReleaseBuildingAction Belong (this IHasUserExecutor user, int releaseId)
		{
			// Releases a building whose release was already reserved, identified only by its
			// release id.
			return UserActionExecutions.Execute<ReleaseBuildingAction> (user, new ReleaseBuildingAction (releaseId));
		}
	}
}
