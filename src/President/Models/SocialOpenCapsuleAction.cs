/*
 * Opening a visitor's capsule sends that visitor's id. Execution finds the visitor and puts it in
 * the VisitorOpenCapsule state. It then starts the opening with the sender's user id, the visitor
 * id and the reward field. OpenCapsule in Core takes the id from a VisitorModel.
 */
namespace President.Models
{
    [PresidentAction(ActionType.Social_openCapsule)]
    [FriendSocialActionAttibute(false)]
    public class SocialOpenCapsulAction : PresidentAction
    {
        [SerializableField("fromUserId", "開かれたVisitorのID")]
        int m_visitorId;

        [SerializableField("reward", "報酬")]
        [Networking.OverwriteField]
        protected Reward m_reward;


        public SocialOpenCapsulAction()
        {

        }

        public SocialOpenCapsulAction(int visitorId)
        {
            // m_reward is not set here, so StartOpen gets whatever value the field holds at
            // execution, or null if nothing filled it.
            m_visitorId = visitorId;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            var visitor = Networking.FriendSocialManager.Instance.GetVisitor(m_visitorId);

            if (visitor != null)
            {
                var state = Core.StateMachineExtensions.State<Grid.Visitor>(visitor).Enter<Grid.VisitorOpenCapsule>();
                state.StartOpen(userId, m_visitorId, m_reward);
            }

            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class SocialOpenCapsuleExtensions
    {
        public static SocialOpenCapsulAction OpenCapsule(this IHasUserExecutor user, VisitorModel model)
        {
            var action = new SocialOpenCapsulAction(model.id);
            return UserActionExecutions.Execute<SocialOpenCapsulAction>(user, action);
        }
    }
}
