/*
 * Signals that this user started typing a message. Execution tells FriendSocialManager that the
 * action's sender began writing. The Core extension executes it only when the user's executor is a
 * SocialActionExecutor, and returns null otherwise.
 */
namespace President.Models
{
    // 文字を打ち始めた時
    [PresidentAction(ActionType.Social_beginWriteMessage)]
    [FriendSocialActionAttibute(false)]
    [NotSequencial]
    public class SocialBeginWriteMessage : PresidentAction
    {
        public SocialBeginWriteMessage()
        {
        }

        public override bool ExecuteImpl(UserModel context)
        {
            // userId is inherited from PresidentAction and identifies whose typing began.
            Networking.FriendSocialManager.Instance.BeginWriteMessage(userId);

            return true;
        }
    }
}

namespace Core
{
    using President.Models;
    using President.Networking;

    internal static class SocialBeginWriteExtensions
    {
        public static SocialBeginWriteMessage NotifyBeginWriteMessage(this IHasUserExecutor user)
        {
            var action = new SocialBeginWriteMessage();
            if (user.executor is SocialActionExecutor)
            {
                return UserActionExecutions.Execute<SocialBeginWriteMessage>(user, action);
            }

            return null;
        }
    }
}
