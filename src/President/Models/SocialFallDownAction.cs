/*
 * Tapping a visitor sends an action with that visitor's user id. Execution looks the visitor up in
 * FriendSocialManager and switches its state machine to VisitorFallDown. FallDownVisitor in Core
 * takes the id from the Grid visitor's model.
 */
namespace President.Models
{
    // マウスを当てたのでこけさせました時
    [PresidentActionAttribute(ActionType.Social_mobTap)]
    [NotSequencialAttribute]
    [FriendSocialActionAttibute(true)]
    public class SocialFallDownAction : PresidentAction
    {
        [SerializableField("toUserId", "転ばせられるユーザーのID")]
        int m_falldownUserId;


        public SocialFallDownAction()
        {

        }

        public SocialFallDownAction(int targetId)
        {
            m_falldownUserId = targetId;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            var visitor = Networking.FriendSocialManager.Instance.GetVisitor(m_falldownUserId);

            // A missing visitor, or one whose isMovable is false, is left alone, and the action
            // still returns true.
            if (visitor == null || visitor.isMovable == false)
            {
                return true;
            }

            visitor.stateManager.Enter<Grid.VisitorFallDown>();

            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class SocialFallDownExtensions
    {
        public static SocialFallDownAction FallDownVisitor(this IHasUserExecutor user, President.Grid.Visitor v)
        {
            var action = new SocialFallDownAction(v.model.id);
            return UserActionExecutions.Execute<SocialFallDownAction>(user, action);
        }
    }
}
