namespace A {
    using President.Models;

    /// <summary>
    /// Wraps a reservation in a CancelHappeningAction and executes it.
    /// </summary>
    internal static class CancelHappeningExtensions {
        public static CancelHappeningAction CancelHappening(this IHasUserExecutor user, HappeningReservedModel reserve) {
            CancelHappeningAction action = new CancelHappeningAction(reserve);
            return user.Execute<CancelHappeningAction>(action);
        }
    }
}
