namespace A {
    using President.Models;

    /// <summary>
    /// Runs the ticket completion and returns the action itself rather than the executor's result.
    /// The features argument is unused.
    /// </summary>
    internal static class FasterBuildingCompleteExtensions {
        public static FasterBuildingCompleteWithTicketAction FasterComplete(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null) {
            FasterBuildingCompleteWithTicketAction action = new FasterBuildingCompleteWithTicketAction(model, price);
            user.Execute<FasterBuildingCompleteWithTicketAction>(action);
            return action;
        }
    }
}
