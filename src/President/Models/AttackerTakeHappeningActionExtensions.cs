/*
 * Executes an AttackerTakeHappeningAction for the attacker, the building and the happening def,
 * and returns the result of Execute.
 */
using President.Models.Defs;

namespace President.Models
{
	internal static class AttackerTakeHappeningActionExtensions
	{
		public static AttackerTakeHappeningAction TakeAttackerHappening(this IHasUserExecutor user, AttackerModel attacker, BuildingModel building, HappeningParamDef happening)
		{
			return user.Execute(new AttackerTakeHappeningAction(attacker, building, happening));
		}
	}
}
