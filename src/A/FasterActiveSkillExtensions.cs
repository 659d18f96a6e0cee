namespace A {
    using President.Models;

    /// <summary>
    /// Builds and executes a FasterActiveSkillAction paid for with the tickets in price.
    /// </summary>
    internal static class FasterActiveSkillExtensions {
        public static FasterActiveSkillAction FasterActiveSkill(this IHasUserExecutor user, BuildingModel model, PriceModel price) {
            FasterActiveSkillAction action = new FasterActiveSkillAction(model, price);
            return user.Execute<FasterActiveSkillAction>(action);
        }
    }
}
