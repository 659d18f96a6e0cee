/*
 * Builds help actions and executes them at once for the user: sending passes the building and its
 * owner, receiving passes the building and its visitor.
 */
namespace President.Models
{
	internal static class HelpActionExtensions
	{
		public static HelpSendAction HelpSend (this IHasUserExecutor user,   BuildingModel building, UserModel owner)
		{
			return UserActionExecutions.Execute<HelpSendAction> (user, new HelpSendAction (building, owner));
		}
		
		public static HelpRecvAction HelpRecv (this IHasUserExecutor user, BuildingModel building, UserModel visitor)
		{
			return UserActionExecutions.Execute<HelpRecvAction> (user, new HelpRecvAction (building, visitor));
		}
	}
}
