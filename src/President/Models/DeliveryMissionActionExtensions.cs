/*
 * Reduces a delivery item definition to its item id, builds a delivery action with the mission and
 * that id, and executes it for the user.
 */
namespace President.Models
{
	/// <summary>
	/// 納品ミッションを行うアクション
	/// </summary>
	internal static class DeliveryMissionActionExtensions
	{
		/// <summary>
		/// アイテムの指定される数で納品する
		/// </summary>
		public static DeliveryMissionAction delivery (this IHasUserExecutor user, MissionModel model, Defs.DeliveryItemModel item)
		{
			var action = new DeliveryMissionAction (model, item.item.id);
			return UserActionExecutions.Execute<DeliveryMissionAction> (user, action);
		}
	}
}
