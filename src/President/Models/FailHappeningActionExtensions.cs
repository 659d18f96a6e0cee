namespace President.Models
{
	/// <summary>
	/// 悪戯を失敗させるアクション
	/// </summary>
	internal static class FailHappeningActionExtensions
	{
		/// <summary>
		/// Ifの悪戯を失敗させる
		/// </summary>
		/// <param name='user'>
		/// 悪戯の攻め手
		/// </param>
		/// <param name='building'>
		/// 悪戯を受けた建物（攻められた建物）
		/// </param>
		/// <returns>行動のオブジェクト</returns>
		public static FailHappeningAction FailHappening (
			this IHasUserExecutor user,
			BuildingModel building
		)
		{
			// The caller is the prank's attacker and building is the building that was pranked;
			// the action is returned after the executor has run it.
			FailHappeningAction action = new FailHappeningAction (building);
			return UserActionExecutions.Execute<FailHappeningAction> (user, action);
		}
	}
}
