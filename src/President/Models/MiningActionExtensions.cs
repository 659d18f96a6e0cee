/*
 * Builds a mining action from a server response and a building and executes it for the user.
 */
namespace President.Models
{
	internal static class MiningActionExtensions
	{
		public static MiningAction MiningRewardPublish (this IHasUserExecutor user, MiningResponseModel response, BuildingModel model)
		{
			var action = new MiningAction (response, model);
			return UserActionExecutions.Execute<MiningAction> (user, action);
		}
	}
}
