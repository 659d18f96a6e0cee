/*
 * Executes a BoostActiveSkillAction for the building and returns the result of Execute.
 */
namespace President.Models
{
	internal static class BoostActiveSkillActionExtensions
	{
		public static BoostActiveSkillAction BoostActiveSkill(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BoostActiveSkillAction(model);
			return user.Execute(action);
		}
	}
}
