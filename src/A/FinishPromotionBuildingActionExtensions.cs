using A;
using President.Models;

namespace A
{
	internal static class FinishPromotionBuildingActionExtensions
	{
		/// <summary>
		/// A level-up promotion must finish through FinishLevelUpBuildingAction; every other
		/// promotion type goes through FinishPromotionBuildingAction.
		/// </summary>
		public static PresidentAction PromoteComplete(this IHasUserExecutor user, BuildingModel model)
		{
			PresidentAction action = null;
			if (model.promotion is LevelUpPromotionModel)
			{
				action = new FinishLevelUpBuildingAction(model);
			}
			else
			{
				action = new FinishPromotionBuildingAction(model);
			}
			return user.Execute(action);
		}
	}
}
