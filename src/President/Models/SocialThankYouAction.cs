/*
 * A thank-you action names a target user. Execution finds that user's visitor among the session's
 * visitors, or the session's own visitor when the target is the session user, and plays its
 * thank-you effect. VisitorThankYou in Core executes it only for a SocialActionExecutor, and
 * returns null otherwise.
 */
using System.Linq;
using President.Grid;

namespace President.Models
{
    // センキューを受け取った時
    [PresidentAction(ActionType.Social_thankYou)]
    [FriendSocialActionAttibute(false)]
    public class SocialThankYouAction : PresidentAction
    {
        [SerializableField("targetUserId", "センキュー対象ユーザーID")]
        int m_targetUserId;

        public SocialThankYouAction()
        {
        }

        public SocialThankYouAction(int target)
        {
            m_targetUserId = target;
        }

        /// <summary>
        /// 実行処理
        /// </summary>
        public override bool ExecuteImpl(UserModel user)
        {
            Visitor visitor = currentSession.visitors.Where(x => x.model.id == m_targetUserId).FirstOrDefault();

            // 自分の場合
            if (currentSession.user.id == m_targetUserId)
            {
                visitor = currentSession.myVisitor;
            }

            // If no visitor is found, no effect plays and the action still succeeds.
            if (visitor != null)
            {
                visitor.ThankYouEffect();
            }

            return true;
        }
    }
}

namespace Core
{
    using President.Models;
    using President.Networking;

    internal static class SocialThankYouExtensions
    {
        public static SocialThankYouAction VisitorThankYou(this IHasUserExecutor user, int target)
        {
            var action = new SocialThankYouAction(target);
            if (user.executor is SocialActionExecutor)
            {
                return UserActionExecutions.Execute<SocialThankYouAction>(user, action);
            }

            return null;
        }
    }
}
