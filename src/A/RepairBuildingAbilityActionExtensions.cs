using A;
using President.Models;

namespace A
{
	internal static class RepairBuildingAbilityActionExtensions
	{
		/// <summary>建物の建築修理を開始する</summary>
		public static PresidentAction RepairBuilding(this IHasUserExecutor user, BuildingModel building)
		{
			// The cast assumes the executor is a UserModel; any other executor makes u null.
			var u = user as UserModel;
			var originalprice = building.RepairPrice();
			var price = u.GetFinalPrice(originalprice);
			PresidentAction action = null;
			// The gold variant is used only when the final price contains gold.
			if (price.gold == 0)
			{
				action = new RepairBuildingAbilityAction(building);
			}
			else
			{
				action = new RepairBuildingAbilityWithGoldAction(building, price);
			}
			return user.Execute(action);
		}
	}
}
