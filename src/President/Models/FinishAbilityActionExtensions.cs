/*
 * Executes a FinishAttackAbilityAction when the ability is an AttackerBuildingAbilityModel, and a
 * FinishAbilityAction for every other ability. Nothing is returned.
 */
namespace President.Models
{
	internal static class FinishAbilityActionExtensions
	{
		public static void FinishAbility(this IHasUserExecutor user, BuildingModel building, BuildingAbilityModel ability)
		{
			if (ability is AttackerBuildingAbilityModel) {
				var finishAttack = new FinishAttackAbilityAction(ability, building);
				user.Execute(finishAttack);
				return;
			}
			
			var finishAbility = new FinishAbilityAction(ability, building);
			user.Execute(finishAbility);
		}
	}
}
