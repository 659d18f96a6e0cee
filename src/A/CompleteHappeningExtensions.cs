namespace A {
    using President.Models;

    /// <summary>
    /// Builds a CompleteHappeningAction from the building's current happening and executes it.
    /// </summary>
    internal static class CompleteHappeningExtensions {
        public static CompleteHappeningAction CompleteHappening(this IHasUserExecutor user, BuildingModel model) {
            CompleteHappeningAction action = new CompleteHappeningAction(model);
            return user.Execute<CompleteHappeningAction>(action);
        }
    }
}
