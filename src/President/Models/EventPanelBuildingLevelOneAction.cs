/*
 * Event-panel action that resets a building to its default level at once. After consuming the
 * panel, it calls LevelDefaultImmediately inside a Modify scope on the owner's buildings. A panel
 * no longer in the session ends the action as a success with no change.
 */
namespace President.Models
{
    [PresidentAction(ActionType.EventPanel_buildingLevelOne)]
    [MultiPlayAction(false)]
    public class EventPanelBuildingLevelOneAction : BuildingEventPanelAction
    {
        public EventPanelBuildingLevelOneAction()
        {
        }

        public EventPanelBuildingLevelOneAction(EventPanel eventPanel, BuildingModel target)
            : base(eventPanel, target)
        {
        }

        public override bool ExecuteImpl(UserModel context)
        {
            if (eventPanel == null)
            {
                return true;
            }

            var building = this.target.GetValue(this.currentSession.buildings);

            var buildingUser = building.user.GetValue(currentSession);

            this.currentSession.ConsumeEventPanel(new EventPanelEventParam(eventPanel, buildingUser, building), !skipEffect);

            // The reset stays inside the Modify scope, which the using block disposes right after
            // it.
            using (buildingUser.buildings.Modify(building, true))
            {
                building.LevelDefaultImmediately();
            }
            return true;
        }
    }
}
