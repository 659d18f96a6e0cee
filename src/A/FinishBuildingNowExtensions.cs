namespace A {
    using President;
    using President.Models;

    /// <summary>
    /// Completes with gold. The lottery runs here only when the action itself does not run it.
    /// </summary>
    internal static class FinishBuildingNowExtensions {
        public static FinishBuildingNowAction CompleteNow(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null) {
            FinishBuildingNowAction finishAction = new FinishBuildingNowAction(model, price);
            user.Execute<FinishBuildingNowAction>(finishAction);
            if (!VersionContext.IsCompatibleWith(100)) {
                // Unlike Complete, the lottery actions are not filtered for null.
                foreach (PresidentAction action in Session.current.LotteryEventPanel()) {
                    user.Execute<PresidentAction>(action);
                }
            }
            return finishAction;
        }
    }
}
