/*
 * Entry points that start and finish building level-ups and promotions. A building whose promotion
 * is a LevelUpPromotionModel goes to level-up actions, any other to promotion actions; start
 * methods pick a gold variant when the price has gold and return null for buildings already
 * targeted. Every action runs through UserActionExecutions.Execute.
 */
using President.Models.Defs;
using Core;

namespace President.Models
{
	internal static class AttackerLevelUpActionExtensions
	{
		/// <summary>
		/// Builds the level-up action from a definition reference, target level and building and
		/// executes it.
		/// </summary>
		public static AttackerLevelUpAction LevelUpAttacker (this IHasUserExecutor user,
			Def<Defs.AttackerDef>.Ref attacker, int level, BuildingModel model)
		{
			var action = new AttackerLevelUpAction (attacker, level, model);
			return UserActionExecutions.Execute<AttackerLevelUpAction> (user, action);
		}
	}
	
	internal static class FasterPromotionWithTicketActionExtensions
	{
		public static PresidentAction FasterPromotion (
			this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null)
		{
			PresidentAction action = null;
			if (model.promotion is LevelUpPromotionModel) {
				action = new FasterLevelUpBuildingWithTicketAction (model, price);
			} else {
				action = new FasterPromotionWithTicketAction (model, price);
			}
			
			UserActionExecutions.Execute (user, action);
			
			// Returns the constructed action itself rather than the executor's return value.
			return action;
		}
	}
	
	internal static class FinishLevelUpBuildingActionExtensions
	{
		public static FinishLevelUpBuildingAction LevelUpComplete (this IHasUserExecutor user, BuildingModel model)
		{
			var action = new FinishLevelUpBuildingAction (model);
			return UserActionExecutions.Execute<FinishLevelUpBuildingAction> (user, action);
		}
	}
	
	internal static class FinishPromotionBuildingActionExtensions
	{
		public static PresidentAction PromoteComplete (this IHasUserExecutor user, BuildingModel model)
		{
			PresidentAction action = null;
			if (model.promotion is LevelUpPromotionModel) {
				action = new FinishLevelUpBuildingAction (model);
			} else {
				action = new FinishPromotionBuildingAction (model);
			}
			
			return UserActionExecutions.Execute<PresidentAction> (user, action);
		}
	}
	
	internal static class FinishPromotionBuildingNowActionExtensions
	{
		public static PresidentAction PromoteCompleteNow (this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null)
		{
			PresidentAction action = null;
			if (model.promotion is LevelUpPromotionModel) {
				// The level-up variant receives only the gold amount cast to int, while the
				// promotion variant receives the whole price.
				action = new FinishLevelUpBuildingWithGoldAction (model, (int)price.gold);
				
			} else {
				action = new FinishPromotionBuildingNowAction (model, price);
			}
			
			UserActionExecutions.Execute (user, action);
			
			// When the version context is not compatible with 100, each bonus action from the
			// session's event-panel lottery is executed after the main action, in lottery order.
			if (!VersionContext.IsCompatibleWith (100)) {
				foreach (PresidentAction bonus in Session.current.LotteryEventPanel()) {
					UserActionExecutions.Execute<PresidentAction>(user, bonus);
				}
			}
			return action;
		}
	}
	
	internal static class StartLevelUpBuildingActionExtensions
	{
		public static StartLevelUpBuildingAction LevelUpStart (this UserModel user, PriceModel price, BuildingModel building)
		{
			// An already targeted building yields null and no action runs.
			if (building.IsTargeting ()) {
				return null;
			}
			
			StartLevelUpBuildingAction action = null;
			// Any gold above zero after the int cast selects the gold variant; both variants get
			// the next building parameter from GetNext.
			if ((int)price.gold > 0) {
				action = new StartLevelUpBuildingWithGoldAction (
					user, price, building, building.buildingParam.GetNext ()
				);
			} else {
				action = new StartLevelUpBuildingAction (
					user, price, building, building.buildingParam.GetNext ()
				);
			}
			
			return UserActionExecutions.Execute<StartLevelUpBuildingAction> (user, action);
		}
	}
	
	internal static class StartPromotionBuildingActionExtensions
	{
		public static StartPromotionBuildingAction PromoteStart (
			this UserModel user,
			PriceModel price,
			PromotionContext context)
		{
			// Only the context's main building is checked for targeting.
			if (context.mainBuilding.IsTargeting ()) {
				return null;
			}
			
			StartPromotionBuildingAction action = null;
			if ((int)price.gold > 0) {
				action = new StartPromotionBuildingWithGoldAction (user, price, context);
			} else {
				action = new StartPromotionBuildingAction (user, price, context);
			}
			
			return UserActionExecutions.Execute<StartPromotionBuildingAction> (user, action);
		}
	}
}
