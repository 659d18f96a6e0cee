namespace President.Models
{
	using System.Collections.Generic;
	
	/// <summary>
	/// 近隣立ち退きキャンセルアクション
	/// </summary>
	internal static class CancelBuyoutSkillActionExtensions
	{
		/// <summary>
		/// 地域立ち退きキャンセルを行う
		/// </summary>
		public static CancelBuyoutSkillAction forceCancelBuyoutBySkill (
			this IHasUserExecutor user,
			BuildingModel building,
			List<string> hashList,
			List<int> secondaryVersionList)
		{
			// The hash list and the secondary version list are passed in the order given.
			return UserActionExecutions.Execute<CancelBuyoutSkillAction> (
				user,
				new CancelBuyoutSkillAction (building, hashList, secondaryVersionList));
		}
	}
}
