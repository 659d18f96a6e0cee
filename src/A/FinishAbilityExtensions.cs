namespace A {
    using President.Models;

    /// <summary>
    /// Sends attacker abilities to FinishAttackAbilityAction, which adds breakdown and recovery
    /// handling; all other abilities go to FinishAbilityAction.
    /// </summary>
    internal static class FinishAbilityExtensions {
        public static void FinishAbility(this IHasUserExecutor user, BuildingModel building, BuildingAbilityModel ability) {
            if (ability is AttackerBuildingAbilityModel) {
                FinishAttackAbilityAction attackAction = new FinishAttackAbilityAction(ability, building);
                user.Execute<FinishAttackAbilityAction>(attackAction);
            } else {
                FinishAbilityAction action = new FinishAbilityAction(ability, building);
                user.Execute<FinishAbilityAction>(action);
            }
        }
    }
}
