/*
 * Builds a message action with the user's team id, or the invalid id when the session is not team
 * multi, plus the session user's id, text and finish flag; single-play executors get null and
 * nothing runs.
 */
namespace President.Models
{
	internal static class SocialSendMessageActionExtensions
	{
		public static SocialSendMessageAction SendMessageToFriend (this UserModel user, string message, bool finish = false)
		{
		    var teamId = !Session.current.isTeamMulti ? TeamModel.InvalidTeamId : user.GetTeamId ();
			SocialSendMessageAction action = new SocialSendMessageAction (teamId, Session.current.user.id, message, finish);
			if (user.executor.GetType () != typeof(President.Networking.SinglePlayExecutor)) {
				return UserActionExecutions.Execute<SocialSendMessageAction> (user, action);
			} else {
				return null;
			}
		}
	}
}
