namespace A {
    using President.Models;

    /// <summary>
    /// Builds and executes a FasterCoinAction paid for with the tickets in price.
    /// </summary>
    internal static class FasterCoinExtensions {
        public static FasterCoinAction FasterCoin(this IHasUserExecutor user, BuildingModel model, PriceModel price) {
            FasterCoinAction action = new FasterCoinAction(model, price);
            return user.Execute<FasterCoinAction>(action);
        }
    }
}
