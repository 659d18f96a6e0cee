/*
 * Completes a building without payment. Execution reports the building's definition to missions
 * when present, completes the building and marks the session dirty. For a manageable user on a
 * version compatible with 100, it also executes each action from the event panel lottery.
 * Finishing reports the definition to the session's events when they exist.
 */
namespace President.Models {
    using President;

    [MultiPlayAction(false), PresidentActionAttribute(ActionType.Building_complete)]
    public class FinishBuildingAction : BuildingAction {
        public FinishBuildingAction() {
        }

        public FinishBuildingAction(BuildingModel building) : base(building) {
        }

        public override bool ExecuteImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            if (user.missions != null) {
                // Missions are told before Complete runs, while the session's events are told
                // later in FinishImpl.
                user.missions.CompleteBuilding(value.def);
            }
            user.buildings.Complete(user, value);
            base.currentSession.SetDirty();
            if (VersionContext.IsCompatibleWith(100) && base.IsManageable(user)) {
                foreach (PresidentAction action in Session.current.LotteryEventPanel().NotNull<PresidentAction>()) {
                    // Each lottery action is executed through the same user at once, inside this
                    // action's execution.
                    user.Execute<PresidentAction>(action);
                }
            }
            return true;
        }

        public override bool FinishImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            if (user.session.events != null) {
                user.session.events.CompleteBuilding(value.def);
            }
            return base.FinishImpl(user);
        }
    }
}
