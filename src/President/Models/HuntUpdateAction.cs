/*
 * Moves a hunt to another building. The action holds the hunt id and a reference to the next
 * building. Execution passes the matching session hunt, the resolved building and -1 to the
 * session's UpdateHunt. HuntUpdate in Core asks the hunt for a movable building relative to the
 * given one and executes the action.
 */
using System;

namespace President.Models
{
    [PresidentAction(ActionType.Hunt_update)]
    [FriendSocialActionAttibute(false)]
    [NotSequencial]
    [Version(3)]
    [NotNeedSenderObject]
    public class HuntUpdateAction : PresidentAction
    {
        [SerializableField("userHuntId")]
        XorInt m_id;

        [SerializableField("hash")]
        [Networking.OverwriteField]
        CollectionManager<BuildingModel>.Ref m_building;

        public HuntUpdateAction()
        {

        }

        public HuntUpdateAction(HuntingModel hunt, BuildingModel next)
        {
            m_id = hunt.id;
            // A null next building is stored as an empty-string reference instead of null.
            if (next != null)
            {
                m_building = Core.ModelReferences.Reference<BuildingModel>(next);
            }
            else
            {
                m_building = new CollectionManager<BuildingModel>.Ref(string.Empty);
            }
        }

        public HuntingModel GetHuntingModel()
        {
            if (currentSession.hunt != null
                && currentSession.hunt.id == m_id)
            {
                return currentSession.hunt;
            }

            return null;
        }


        public override bool ExecuteImpl(UserModel context)
        {
            var building = m_building.GetValue(currentSession.buildings);

            // GetHuntingModel returns null when the session hunt's id differs, and UpdateHunt
            // receives that null.
            currentSession.UpdateHunt(GetHuntingModel(), building, -1);

            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class HuntUpdateExtensions
    {
        public static HuntUpdateAction HuntUpdate(this IHasUserExecutor user, HuntingModel hunt, BuildingModel building)
        {
            return UserActionExecutions.Execute<HuntUpdateAction>(user, new HuntUpdateAction(hunt, hunt.GetMovableBuilding(building)));
        }
    }
}
