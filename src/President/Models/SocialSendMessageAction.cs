/*
 * A chat message action carries the city owner's id, the speaker's team and user id, the text and
 * a finish flag. Execution hands the message to FriendSocialManager.UpdateMessage. It skips this
 * in multi-play when self.IsSameUserOrTeam(context) is false. SendMessageToFriend in Core fills
 * team and speaker from the session and executes only when the executor is not a
 * SinglePlayExecutor, returning null otherwise.
 */
using President.Models.Defs;

namespace President.Models
{
    // 自分のメッセージを終了した時
    [PresidentAction(ActionType.Social_sendMessage)]
    [FriendSocialActionAttibute(false)]
    [MultiPlayAction(true)]
    [NotNeedSenderObject]
    public class SocialSendMessageAction : PresidentAction
    {
        [SerializableField("ownerUserId", "街の所有者ID")]
        [Optional]
        int m_ownerId;

        [SerializableField("teamId", "発言者のチームID")]
        [Optional]
        int m_teamId;

        [SerializableField("id", "発言者のユーザーID")]
        int m_id;

        [SerializableField("message")]
        [Networking.OverwriteField]
        string m_message;

        [SerializableField("finish")]
        [Optional]
        bool m_finish;

        public int ownerId { get { return m_ownerId; } set { m_ownerId = value; } }

        public int teamId { get { return m_teamId; } set { m_teamId = value; } }

        public int id { get { return m_id; } set { m_id = value; } }

        public string message { get { return m_message; } set { m_message = value; } }

        public SocialSendMessageAction()
        {

        }

        public SocialSendMessageAction(int teamId, int id, string message, bool finish = false)
        {
            m_teamId = teamId;
            this.id = id;
            this.message = message;
            this.m_finish = finish;
            // The constructor takes ownerId from Session.current.self rather than from a
            // parameter; the setter can change it afterwards.
            ownerId = Session.current.self.id;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            if (currentSession.isMulti && currentSession.self.IsSameUserOrTeam(context) == false)
            {
                return true;
            }
            Networking.FriendSocialManager.Instance.UpdateMessage(id, message, m_finish);

            return true;
        }
    }
}

namespace Core
{
    using President.Models;
    using President.Networking;

    internal static class SocialSendMessageExtensions
    {
        public static SocialSendMessageAction SendMessageToFriend(this UserModel user, string message, bool finish = false)
        {
            var teamId = Session.current.isTeamMulti ? IHasTeamIdExtensions.GetTeamId(user) : TeamModel.InvalidTeamId;
            // The speaker id is Session.current.user.id, not the id of the user this extension is
            // called on.
            var action = new SocialSendMessageAction(teamId, Session.current.user.id, message, finish);
            // This is an exact type comparison, so an executor whose type derives from
            // SinglePlayExecutor would still execute the action.
            if (user.executor.GetType() != typeof(SinglePlayExecutor))
            {
                return UserActionExecutions.Execute<SocialSendMessageAction>(user, action);
            }

            return null;
        }
    }
}
