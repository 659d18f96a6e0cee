/*
 * A delivery action records a mission and a delivered item id. Running it finds the mission in the
 * user's mission list and calls DeliveryComplete with that id. The Core extension builds the
 * action from a DeliveryItemModel and executes it.
 */
namespace President.Models
{
    // 納品ボタンが押されたとき
    [PresidentAction(ActionType.Mission_delivery)]
    [NotSequencial]
    public class DeliveryMissionAction : SingleTargetAction<MissionModel>
    {
        [SerializableField("id")]
        int m_id;

        public DeliveryMissionAction()
        {
        }

        public DeliveryMissionAction(MissionModel model, int id)
            : base(model)
        {
            m_id = id;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var model = GetValue(user.missions);
            user.missions.DeliveryComplete(model, m_id);
            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class DeliveryMissionExtensions
    {
        public static DeliveryMissionAction delivery(this IHasUserExecutor user, MissionModel model, President.Models.Defs.DeliveryItemModel item)
        {
            // Only the item's id travels in the action, not the DeliveryItemModel itself.
            var action = new DeliveryMissionAction(model, item.item.id);
            return UserActionExecutions.Execute<DeliveryMissionAction>(user, action);
        }
    }
}
