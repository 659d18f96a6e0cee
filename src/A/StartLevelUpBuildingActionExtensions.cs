using A;
using President.Models;
using Core;

namespace A
{
	internal static class StartLevelUpBuildingActionExtensions
	{
		public static StartLevelUpBuildingAction LevelUpStart(this UserModel user, PriceModel price, BuildingModel building)
		{
			// A building that is being targeted cannot start a level-up; the caller gets null and
			// no action runs.
			if (building.IsTargeting())
			{
				return null;
			}

			StartLevelUpBuildingAction action = null;
			// Any positive gold amount selects the gold variant, which serializes the gold as
			// well.
			if (price.gold > 0)
			{
				action = new StartLevelUpBuildingWithGoldAction(user, price, building, building.buildingParam.GetNext());
			}
			else
			{
				action = new StartLevelUpBuildingAction(user, price, building, building.buildingParam.GetNext());
			}

			return user.Execute(action);
		}
	}
}
