/*
 * Moving a visitor sends the visitor's user id and the target building's hash. Execution finds the
 * visitor through FriendSocialManager and the building by hash in the current session, then calls
 * MoveTo. MoveVisitorTo in Core builds and executes the action.
 */
namespace President.Models
{
    // VisitorPの移動先
    [PresidentAction(ActionType.Social_move)]
    [NotSequencial]
    [FriendSocialActionAttibute(true)]
    public class SocialMoveVisitorAction : PresidentAction
    {
        [SerializableField("hash", "移動目標の建物のhash")]
        string m_buildingHash;

        [SerializableField("visitorId", "動いたVisitorの所有者のUserId")]
        int m_visitorId;


        public SocialMoveVisitorAction()
        {

        }

        public SocialMoveVisitorAction(int visitorId, BuildingModel target)
        {
            // Only the hash is stored, so the building is looked up again on execution rather than
            // held as a BuildingModel.
            m_buildingHash = target.hash;
            m_visitorId = visitorId;
        }

        public string buildingHash { get { return m_buildingHash; } }

        public int visitorId { get { return m_visitorId; } }


        public override bool ExecuteImpl(UserModel context)
        {
            var visitor = Networking.FriendSocialManager.Instance.GetVisitor(visitorId);

            var building = Session.current.buildings.GetByHash(buildingHash);

            // If either lookup fails, the move is dropped and the action still returns true.
            if (building != null && visitor != null)
            {
                visitor.MoveTo(building);
            }
            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class SocialMoveVisitorExtensions
    {
        public static SocialMoveVisitorAction MoveVisitorTo(this IHasUserExecutor user, int visitoId, BuildingModel target)
        {
            var action = new SocialMoveVisitorAction(visitoId, target);
            return UserActionExecutions.Execute<SocialMoveVisitorAction>(user, action);
        }
    }
}
