/*
 * Opening a surprise chest sends the surprise id and the hosting user id. Execution passes the
 * action's expire time and rewards to the session's OnCompleteSurprise. OnCompleteSurprise in Core
 * builds and executes the action.
 */
using System;

namespace President.Models
{
    // サプライズイベント中の宝箱を開けた時
    [PresidentAction(ActionType.Surprise_complete)]
    [FriendSocialActionAttibute(false)]
    [NotNeedSenderObject]
    public class SurpriseCompleteAction : PresidentAction
    {
        [SerializableField("userSurpriseId", "開催されているサプライズイベントのID")]
        protected int m_userSurpriseId;

        [SerializableField("toUserId", "サプライズイベントを開催しているユーザーのID")]
        protected int m_toUserId;

        [SerializableField("expire", "宝箱が消える時間")]
        [Networking.OverwriteField]
        protected DateTime m_expire;

        [SerializableField("rewards", "開けた時のリワード")]
        [Networking.OverwriteField]
        [TemporaryOptional]
        protected Reward[] m_rewards;

        public int userSurpriseId { get { return m_userSurpriseId; } }

        public int toUserId { get { return m_toUserId; } }

        public DateTime expire { get { return m_expire; } }

        public Reward[] rewards { get { return m_rewards; } }

        public SurpriseCompleteAction()
        {

        }

        /// <summary>
        /// Only the two ids are set here. m_expire stays default(DateTime) and m_rewards stays null
        /// unless those fields are filled before execution.
        /// </summary>
        public SurpriseCompleteAction(int userSurpriseId, int toUserId)
        {
            m_userSurpriseId = userSurpriseId;
            m_toUserId = toUserId;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            // Execution reads expire and rewards but not the ids, so nothing here compares the ids
            // with the session.
            currentSession.OnCompleteSurprise(expire, rewards);
            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class SurpriseCompleteExtensions
    {
        public static SurpriseCompleteAction OnCompleteSurprise(this IHasUserExecutor user, int userSurpriseId, int toUserId)
        {
            var action = new SurpriseCompleteAction(userSurpriseId, toUserId);
            return UserActionExecutions.Execute<SurpriseCompleteAction>(user, action);
        }
    }
}
