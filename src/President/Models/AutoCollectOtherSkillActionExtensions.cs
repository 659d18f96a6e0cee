namespace President.Models
{
	
	/// <summary>
	/// 近くの建物の自動回収アクション
	/// </summary>
	internal static class AutoCollectOtherSkillActionExtensions
	{
		/// <summary>
		/// 近隣建物の自動回収を実行する
		/// </summary>
		public static AutoCollectOtherSkillAction AutoCollectOtherSkill (
			this IHasUserExecutor user,
			BuildingModel building)
		{
			// Auto-collects from nearby buildings, using the given building as the source.
			return UserActionExecutions.Execute<AutoCollectOtherSkillAction> (user,
				new AutoCollectOtherSkillAction (building));
		}
	}
}
