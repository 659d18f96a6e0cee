using A;
using President.Models;

namespace A
{
	internal static class StartPromotionBuildingActionExtensions
	{
		public static StartPromotionBuildingAction PromoteStart(this UserModel user, PriceModel price, PromotionContext context)
		{
			// A targeted main building blocks the promotion, and null is returned.
			if (context.mainBuilding.IsTargeting())
			{
				return null;
			}

			StartPromotionBuildingAction action = null;
			// A positive gold amount selects StartPromotionBuildingWithGoldAction.
			if (price.gold > 0)
			{
				action = new StartPromotionBuildingWithGoldAction(user, price, context);
			}
			else
			{
				action = new StartPromotionBuildingAction(user, price, context);
			}
			return user.Execute(action);
		}
	}
}
