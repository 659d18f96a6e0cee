/*
 * Wraps a StoreBuildingDef and a gold amount in a StorageBuildingBuyWithGoldAction and returns
 * what UserActionExecutions.Execute gives back for the user.
 */
using President.Models.Defs;

namespace President.Models.Actions.Storage
{
	static class StorageBuildingBuyWithGoldActionExtension
	{
		public static StorageBuildingBuyWithGoldAction BuildingBuyWithGold(this UserModel user, StoreBuildingDef def, int gold)
		{
			var action = new StorageBuildingBuyWithGoldAction(def, gold);
			return UserActionExecutions.Execute(user, action);
		}
	}
}
