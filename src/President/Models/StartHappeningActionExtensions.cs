namespace President.Models
{
	/// <summary>
	/// 悪戯を開始するアクション
	/// </summary>
	internal static class StartHappeningActionExtensions
	{
		/// <summary>
		/// 悪戯するアクションの起動
		/// </summary>
		/// <param name='user'>
		/// 実行者
		/// </param>
		/// <param name='model'>
		/// 悪戯された建物
		/// </param>
		/// <param name='reserve'>
		/// 悪戯の予約
		/// </param>
		public static StartHappeningAction StartTrouble (
			this IHasUserExecutor user,
			BuildingModel model,
			HappeningReservedModel reserve
		)
		{
			// The action needs both the target building and its reservation; passing a reservation
			// for a different building is not checked here.
			StartHappeningAction action = new StartHappeningAction (model, reserve);
			return UserActionExecutions.Execute<StartHappeningAction> (user, action);
		}
	}
}
