/*
 * Signals that this user finished typing. Execution tells FriendSocialManager that the action's
 * sender ended writing. NotifyEndWriteMessage executes it only when the executor is a
 * SocialActionExecutor, and returns null otherwise.
 */
namespace President.Models
{
    // 文字入力終了した時
    [PresidentAction(ActionType.Social_endWriteMessage)]
    [FriendSocialActionAttibute(false)]
    [NotSequencial]
    public class SocialEndWriteMessage : PresidentAction
    {
        public SocialEndWriteMessage()
        {

        }

        public override bool ExecuteImpl(UserModel context)
        {
            // userId, inherited from PresidentAction, identifies whose typing ended.
            Networking.FriendSocialManager.Instance.EndWriteMessage(userId);

            return true;
        }
    }
}

namespace Core
{
    using President.Models;
    using President.Networking;

    internal static class SocialEndWriteExtensions
    {
        public static SocialEndWriteMessage NotifyEndWriteMessage(this IHasUserExecutor user)
        {
            var action = new SocialEndWriteMessage();
            if (user.executor is SocialActionExecutor)
            {
                return UserActionExecutions.Execute<SocialEndWriteMessage>(user, action);
            }

            return null;
        }
    }
}
