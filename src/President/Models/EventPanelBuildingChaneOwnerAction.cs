/*
 * Event-panel action that moves a building to another user. It resolves the building, its current
 * owner and the receiving user, and consumes the panel with a change-owner parameter. It then
 * calls ChangeOwner on the old owner's buildings and marks the session dirty.
 */
namespace President.Models
{
    [PresidentAction(ActionType.EventPanel_buildingChangeOwner)]
    [MultiPlayAction(false)]
    public class EventPanelBuildingChaneOwnerAction : BuildingEventPanelAction
    {
        [SerializableField("toUserId")]
        protected Users.Ref m_toUser;

        public EventPanelBuildingChaneOwnerAction()
        {
        }

        public EventPanelBuildingChaneOwnerAction(EventPanel eventPanel, BuildingModel target, UserModel user)
            : base(eventPanel, target)
        {
            m_toUser = (Users.Ref)user;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            if (eventPanel == null)
            {
                return true;
            }

            var building = this.target.GetValue(this.currentSession.buildings);

            var buildingUser = building.user.GetValue(currentSession);
            var toUser = this.m_toUser.GetValue(this.currentSession);

            this.currentSession.ConsumeEventPanel(new ChangeOwnerEventPanelEventParam(eventPanel, buildingUser, toUser, building), !skipEffect);

            // buildingUser was read before this call, so the event parameter above holds the
            // previous owner.
            buildingUser.buildings.ChangeOwner(building, m_toUser);
            currentSession.SetDirty();
            return true;
        }
    }
}
