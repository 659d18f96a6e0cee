/*
 * Executes a FasterActiveSkillAction with the building and price, and returns the result of
 * Execute.
 */
namespace President.Models
{
	internal static class FasterActiveSkillActionExtensions
	{
		public static FasterActiveSkillAction FasterActiveSkill(this IHasUserExecutor user, BuildingModel model, PriceModel price)
		{
			var action = new FasterActiveSkillAction(model, price);
			return user.Execute(action);
		}
	}
}
