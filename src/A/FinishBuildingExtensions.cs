namespace A {
    using President;
    using President.Models;

    /// <summary>
    /// A targeted building is not completed and returns null.
    /// </summary>
    internal static class FinishBuildingExtensions {
        public static FinishBuildingAction Complete(this IHasUserExecutor user, BuildingModel model, Features features = null) {
            if (model.IsTargeting()) {
                return null;
            }
            FinishBuildingAction finishAction = new FinishBuildingAction(model);
            user.Execute<FinishBuildingAction>(finishAction);
            // The lottery runs here only when version 100 is not supported, so it is never drawn
            // both here and in ExecuteImpl.
            if (!VersionContext.IsCompatibleWith(100)) {
                foreach (PresidentAction action in Session.current.LotteryEventPanel().NotNull<PresidentAction>()) {
                    user.Execute<PresidentAction>(action);
                }
            }
            return finishAction;
        }
    }
}
