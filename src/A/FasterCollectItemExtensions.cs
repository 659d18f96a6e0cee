using President.Models;

namespace A {
    /// <summary>
    /// Builds and executes a FasterCollectItemAction paid for with the tickets in price.
    /// </summary>
    internal static class FasterCollectItemExtensions {
        public static FasterCollectItemAction FasterCollectItem(this IHasUserExecutor user, BuildingModel model, PriceModel price) {
            FasterCollectItemAction action = new FasterCollectItemAction(model, price);
            return user.Execute<FasterCollectItemAction>(action);
        }
    }
}
