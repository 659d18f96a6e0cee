/*
 * Builds a mini-mission completion action with a user reference made from the executor cast to
 * UserModel, then executes it.
 */
namespace President.Models
{
	/// <summary>
	/// ミッション完了を実行する
	/// </summary>
	internal static class FinishMiniMissionActionExtensions
	{
		public static FinishMiniMissionAction FinishMiniMission (this IHasUserExecutor user, MiniMissionModel model)
		{
			var action= new FinishMiniMissionAction (model, new Users.Ref ((user as UserModel)));
			return UserActionExecutions.Execute<FinishMiniMissionAction> (user, action);
		}
	}
}
