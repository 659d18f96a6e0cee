/*
 * Tapping a surprise chest sends the surprise id, the hosting user id and the caller's tap count.
 * Execution forwards the sender's user id and totalCount to the session's surprise object, if one
 * exists. SurpriseObjectTapped in Core builds and executes the action.
 */
namespace President.Models
{
    // サプライズイベント中の宝箱をタップした時
    [PresidentAction(ActionType.Surprise_tap)]
    [FriendSocialActionAttibute(false)]
    [NotNeedSenderObject]
    [NotSequencial]
    public class SurpriseTapAction : PresidentAction
    {
        [SerializableField("userSurpriseId", "開催されているサプライズイベントのID")]
        protected int m_userSurpriseId;

        [SerializableField("toUserId", "サプライズイベントを開催しているユーザーのID")]
        protected int m_toUserId;

        [SerializableField("count", "タップした回数")]
        protected int m_count;

        /// <summary>
        /// totalCount is not set by the constructor and stays 0 unless filled before execution;
        /// count is the value the tapping caller supplies.
        /// </summary>
        [SerializableField("totalCount", "総タップ回数")]
        [Networking.OverwriteField]
        protected int m_totalCount;

        public int userSurpriseId { get { return m_userSurpriseId; } }

        public int toUserId { get { return m_toUserId; } }

        public int count { get { return m_count; } }

        public int totalCount { get { return m_totalCount; } }

        public SurpriseTapAction()
        {

        }

        public SurpriseTapAction(int userSurpriseId, int toUserId, int count)
        {
            m_userSurpriseId = userSurpriseId;
            m_toUserId = toUserId;
            m_count = count;
        }	

        public override bool ExecuteImpl(UserModel context)
        {
            var surprise = currentSession.surpriseObject;

            if (surprise != null)
            {
                // count is not passed here; only totalCount reaches OnAction. With no surprise
                // object, no call is made.
                surprise.OnAction(userId, totalCount);
            }

            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class SurpriseTapExtensions
    {
        public static SurpriseTapAction SurpriseObjectTapped(this IHasUserExecutor user, int userSurpriseId, int toUserId, int count)
        {
            var action = new SurpriseTapAction(userSurpriseId, toUserId, count);
            return UserActionExecutions.Execute<SurpriseTapAction>(user, action);
        }
    }
}
