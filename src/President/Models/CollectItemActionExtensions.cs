/*
 * Builds item-collection actions for a building and passes them to UserActionExecutions.Execute,
 * returning its result; the online path may pick a tutorial variant, the offline path never does.
 */
namespace President.Models
{
	
	/// <summary>
	/// アイテムを生産するアクション
	/// </summary>
	internal static class CollectItemActionExtensions
	{
		/// <summary>
		/// 生産
		/// </summary>
		public static CollectItemAction CollectItem (
			this IHasUserExecutor user,
			BuildingModel model,
			Def<Defs.ItemDef>.Ref item,
			int count,
			System.DateTime collectedAt)
		{
			CollectItemAction action;
			
			if (model.modifiedForTutorial) {
				action = new TutorialCollectItemAction (model, item, count, collectedAt);
				// The flag is cleared right after the tutorial action is chosen, so only one
				// collection takes the tutorial path and later calls build the normal action.
				model.modifiedForTutorial = false;
			} else {
				action = new CollectItemAction (model, item, count, collectedAt);
			}
			
			return UserActionExecutions.Execute<CollectItemAction> (user, action);
		}
		
		public static CollectItemOfflineAction CollectItemOffline (
			this IHasUserExecutor user,
			BuildingModel model,
			Def<Defs.ItemDef>.Ref item,
			int count,
			System.DateTime collectedAt)
		{
			return UserActionExecutions.Execute<CollectItemOfflineAction> (
				user,
				new CollectItemOfflineAction (model, item, count, collectedAt));
		}
	}
}
