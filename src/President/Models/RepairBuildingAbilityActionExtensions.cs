/*
 * Prices a repair after the user's adjustments and picks the free or gold-paid repair action from
 * that price.
 */
namespace President.Models
{
	/// <summary>
	/// 建物が無効化したスキルを修理するアクション
	/// </summary>
	internal static class RepairBuildingAbilityActionExtensions
	{
		/// <summary>
		/// 建物が無効化したスキルを修理するアクション
		/// </summary>
		/// <param name="user">実行者</param>
		/// <param name="building">修理する建物</param>
		/// <returns>行動オブジェクト</returns>
		public static PresidentAction RepairBuilding (this IHasUserExecutor user, BuildingModel building)
		{
			var userModel = user as UserModel;
			var price = userModel.GetFinalPrice (building.RepairPrice ());
			
			PresidentAction action = null;
			// The executor is cast to UserModel for GetFinalPrice; only a gold amount of exactly 0
			// after the int cast takes the free action, any other value the gold variant with the
			// full price.
			if ((int)price.gold == 0) {
				action = new RepairBuildingAbilityAction (building);
			} else {
				action = new RepairBuildingAbilityWithGoldAction (building, price);
			}
			return UserActionExecutions.Execute<PresidentAction> (user, action);
		}
	}
}
