/*
 * An action holding a surprise id and a hosting user id. Execution passes its rewards array to the
 * session's OnOpenSurprise. OnOpenSurprise in Core builds and executes the action.
 */
namespace President.Models
{
    // アプリ起動時等で未報酬のリワードリストを受け取った時
    [PresidentAction(ActionType.Surprise_open)]
    [FriendSocialActionAttibute(false)]
    [NotNeedSenderObject]
    public class SurpriseOpenAction : PresidentAction
    {
        [SerializableField("userSurpriseId", "開催されているサプライズイベントのID")]
        protected int m_userSurpriseId;

        [SerializableField("toUserId", "サプライズイベントを開催しているユーザーのID")]
        protected int m_toUserId;

        [SerializableField("rewards", "開けた時のリワード")]
        [Networking.OverwriteField]
        protected Reward[] m_rewards;

        public int userSurpriseId { get { return m_userSurpriseId; } }

        public int toUserId { get { return m_toUserId; } }

        public Reward[] rewards { get { return m_rewards; } }

        public SurpriseOpenAction()
        {

        }

        /// <summary>
        /// Only the ids are set. rewards stays null until something fills the field, and that value
        /// goes straight to OnOpenSurprise.
        /// </summary>
        public SurpriseOpenAction(int userSurpriseId, int toUserId)
        {
            m_userSurpriseId = userSurpriseId;
            m_toUserId = toUserId;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            // The ids are not used here; the session receives only the rewards.
            currentSession.OnOpenSurprise(rewards);
            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class SurpriseOpenExtensions
    {
        public static SurpriseOpenAction OnOpenSurprise(this IHasUserExecutor user, int userSurpriseId, int toUserId)
        {
            var action = new SurpriseOpenAction(userSurpriseId, toUserId);
            return UserActionExecutions.Execute<SurpriseOpenAction>(user, action);
        }
    }
}
