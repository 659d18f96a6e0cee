/*
 * Entry points for hunting: each method builds one hunt action and runs it through
 * UserActionExecutions.Execute. HuntTap and HuntUpdate ask the hunt for the next movable building,
 * and HuntHelpSend does nothing unless the session holds an active or reserved hunt.
 */
namespace President.Models
{
	/// <summary>
	/// ハンティングの探索ボタンを押下するアクション
	/// </summary>
	internal static class HuntMissTapActionExtensions
	{
		public static HuntMissTapAction HuntSearch (this IHasUserExecutor user, BuildingModel building, HuntingModel hunt, UserModel owner)
		{
			return UserActionExecutions.Execute<HuntMissTapAction> (
				user,
				new HuntMissTapAction(building, hunt, owner));
		}
	}
	
	/// <summary>
	/// ハンティングのお手伝いチケットを使用するアクション
	/// </summary>
	internal static class HuntSendActionExtensions
	{
		public static HuntSendAction HuntHelpSend (this IHasUserExecutor user, int userHuntId)
		{
			// Returns null without executing when both hunt and reservedHunt are unset on
			// Session.current, so callers must handle a null result.
			if (Session.current.hunt == null && Session.current.reservedHunt == null) {
				return null;
			}
			var action = new HuntSendAction (userHuntId);
			return UserActionExecutions.Execute<HuntSendAction> (user, action);
		}
	}
	
	/// <summary>
	/// ハンティングの同期をするアクション
	/// </summary>
	internal static class HuntSyncActionExtensions
	{
		public static HuntSyncAction HuntSync (this IHasUserExecutor user, HuntingModel hunt, UserModel owner)
		{
			return UserActionExecutions.Execute<HuntSyncAction> (
				user,
				new HuntSyncAction(hunt, owner));
		}
	}
	
	/// <summary>
	/// ハンティングの掴んだボタンを押下するアクション
	/// </summary>
	internal static class HuntTapActionExtensions
	{
		public static HuntTapAction HuntTap (this IHasUserExecutor user, BuildingModel building, HuntingModel hunt, UserModel owner)
		{
			BuildingModel nextFirstTimeTappedBuilding = null;
			// A next building is looked up only while this tap stays below maxCount: with
			// currentCount 2 and maxCount 3, 3 < 3 is false, so null is passed along with count 3.
			if (hunt.currentCount + 1 < hunt.maxCount) {
			    nextFirstTimeTappedBuilding = hunt.GetMovableBuilding (building);
			}
			
			return UserActionExecutions.Execute<HuntTapAction> (
				user,
				new HuntTapAction(hunt, owner, nextFirstTimeTappedBuilding, hunt.currentCount + 1));
		}
	}
	
	/// <summary>
	/// ハンティングの逃げ回る回数を減らすアクション
	/// </summary>
	internal static class HuntUpdateActionExtensions
	{
		public static HuntUpdateAction HuntUpdate (this IHasUserExecutor user, HuntingModel hunt, BuildingModel building)
		{
			return UserActionExecutions.Execute<HuntUpdateAction> (user, new HuntUpdateAction (hunt, hunt.GetMovableBuilding (building)));
		}
	}
}
