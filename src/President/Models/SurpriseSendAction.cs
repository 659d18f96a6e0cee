/*
 * An action holding only a surprise id. Its execution changes nothing locally and returns true.
 * SurpriseSendActionTapped in Core builds and executes it.
 */
namespace President.Models
{
    // 送るボタンが押された時
    [PresidentAction(ActionType.Surprise_send)]
    [FriendSocialActionAttibute(false)]
    [NotNeedSenderObject]
    public class SurpriseSendAction : PresidentAction
    {
        [SerializableField("userSurpriseId", "開催されているサプライズイベントのID")]
        protected int m_userSurpriseId;

        public int userSurpriseId { get { return m_userSurpriseId; } }

        public SurpriseSendAction()
        {

        }

        public SurpriseSendAction(int userSurpriseId)
        {
            m_userSurpriseId = userSurpriseId;
        }

        /// <summary>
        /// Nothing is changed on execution; the id is only readable through userSurpriseId.
        /// </summary>
        public override bool ExecuteImpl(UserModel context)
        {
            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class SurpriseSendExtensions
    {
        public static SurpriseSendAction SurpriseSendActionTapped(this IHasUserExecutor user, int userSurpriseId)
        {
            var action = new SurpriseSendAction(userSurpriseId);
            return UserActionExecutions.Execute<SurpriseSendAction>(user, action);
        }
    }
}
