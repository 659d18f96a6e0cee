namespace A {
    using President.Models;

    /// <summary>
    /// Shortcut that wraps a building in a CollectAction and executes it.
    /// </summary>
    internal static class CollectExtensions {
        public static CollectAction Collect(this IHasUserExecutor user, BuildingModel model) {
            CollectAction action = new CollectAction(model);
            return user.Execute<CollectAction>(action);
        }
    }
}
