/*
 * Pressing send for a hunt creates an action holding the hunt id. Running it opens help on the
 * session's reserved hunt, if there is one. The Core extension returns null without executing when
 * the session has neither an active nor a reserved hunt.
 */
namespace President.Models
{
    // 「送る」ボタンを押した時
    [PresidentAction(ActionType.Hunt_send)]
    [FriendSocialActionAttibute(false)]
    [NotNeedSenderObject]
    public class HuntSendAction : PresidentAction
    {
        [SerializableField("userHuntId", "開催されているネコイベントのID")]
        protected int m_userHuntId;


        public int userHuntId { get { return m_userHuntId; } }


        public HuntSendAction()
        {
        }

        public HuntSendAction(int userHuntId)
        {
            m_userHuntId = userHuntId;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            // Only reservedHunt is checked here; if only hunt is set, execution does nothing.
            if (currentSession.reservedHunt != null)
            {
                currentSession.reservedHunt.OpenHelp();
            }
            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class HuntSendExtensions
    {
        public static HuntSendAction HuntHelpSend(this IHasUserExecutor user, int userHuntId)
        {
            if (Session.current.hunt == null && Session.current.reservedHunt == null)
            {
                return null;
            }

            var action = new HuntSendAction(userHuntId);
            return UserActionExecutions.Execute<HuntSendAction>(user, action);
        }
    }
}
