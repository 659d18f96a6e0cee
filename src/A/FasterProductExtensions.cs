namespace A {
    using President.Models;

    /// <summary>
    /// Builds and executes a FasterProductAction paid for with the tickets in price.
    /// </summary>
    internal static class FasterProductExtensions {
        public static FasterProductAction FasterProduct(this IHasUserExecutor user, BuildingModel model, PriceModel price) {
            FasterProductAction action = new FasterProductAction(model, price);
            return user.Execute<FasterProductAction>(action);
        }
    }
}
