/*
 * A miss-tap on a hunt carries the hunt id, its owner and a reference to a building. Running it
 * looks the building up in the current session and, if found, calls SearchHuntingTarget on it for
 * the executing user. HuntSearch in Core builds and executes the action.
 */
using System;

namespace President.Models
{
    [PresidentAction(ActionType.Hunt_missTap)]
    [FriendSocialActionAttibute(true)]
    [NotSequencial]
    [Version(3)]
    public class HuntMissTapAction : PresidentAction
    {
        [SerializableField("userHuntId")]
        XorInt m_id;

        [SerializableField("toUserId")]
        Users.Ref m_owner;

        [SerializableField("hash")]
        CollectionManager<BuildingModel>.Ref m_building;


        public HuntMissTapAction()
        {

        }

        public HuntMissTapAction(BuildingModel building, HuntingModel hunt, UserModel owner)
        {
            m_id = hunt.id;
            m_owner = owner;
            m_building = Core.ModelReferences.Reference<BuildingModel>(building);
        }

        public override bool ExecuteImpl(UserModel context)
        {
            // A reference that resolves to no building in this session makes the action a no-op
            // that still returns true.
            var building = m_building.GetValue(currentSession.buildings);

            if (building != null)
            {
                building.SearchHuntingTarget(context);
            }

            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class HuntMissTapExtensions
    {
        public static HuntMissTapAction HuntSearch(this IHasUserExecutor user, BuildingModel building, HuntingModel hunt, UserModel owner)
        {
            return UserActionExecutions.Execute<HuntMissTapAction>(user, new HuntMissTapAction(building, hunt, owner));
        }
    }
}
