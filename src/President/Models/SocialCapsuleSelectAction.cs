/*
 * Selecting a capsule creates an action with the item id and the ids of the session's self and
 * user. Execution asks FriendSocialManager to set that capsule for the sender. Only if that call
 * returns true does it remove one of that item from the session user's items. SelectCapsule in
 * Core builds and executes the action.
 */
namespace President.Models
{
    [PresidentAction(ActionType.Social_selectCapsule)]
    [FriendSocialActionAttibute(false)]
    public class SocialCapsuleSelectAction : PresidentAction
    {
        [SerializableField("itemId", "カプセルのID")]
        int m_itemId;

        [SerializableField("toUserId", "カプセルを受け取る町の所有者のID")]
        int m_toUserId;

        [SerializableField("fromUserId", "カプセルを送った訪問者のID")]
        int m_fromUserId;


        public SocialCapsuleSelectAction()
        {

        }

        public SocialCapsuleSelectAction(int itemId)
        {
            m_itemId = itemId;
            m_toUserId = Session.current.self.id;
            m_fromUserId = Session.current.user.id;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            if(Networking.FriendSocialManager.Instance.SetCapsule(userId, m_itemId))
            {
                // Items are taken from Session.current.user, not from the context passed in.
                Session.current.user.items.Sub(Def<Defs.ItemDef>.Get(m_itemId), 1);
            }

            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class SocialCapsuleExtensions
    {
        public static SocialCapsuleSelectAction SelectCapsule(this IHasUserExecutor user, int itemId)
        {
            var action = new SocialCapsuleSelectAction(itemId);
            return UserActionExecutions.Execute<SocialCapsuleSelectAction>(user, action);
        }
    }
}
