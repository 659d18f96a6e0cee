using A;
using President;
using President.Models;

namespace A
{
	internal static class FinishPromotionBuildingNowActionExtensions
	{
		/// <summary>
		/// The features argument is not read.
		/// </summary>
		public static PresidentAction PromoteCompleteNow(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null)
		{
			PresidentAction action = null;
			if (model.promotion is LevelUpPromotionModel)
			{
				action = new FinishLevelUpBuildingWithGoldAction(model, (int)price.gold);
			}
			else
			{
				action = new FinishPromotionBuildingNowAction(model, price);
			}
			user.Execute(action);
			// Below compatibility level 100 the lottery panel actions run after the completion,
			// because the action itself skips them.
			if (!VersionContext.IsCompatibleWith(100))
			{
				foreach (var pact in Session.current.LotteryEventPanel())
				{
					user.Execute(pact);
				}
			}
			return action;
		}
	}
}
