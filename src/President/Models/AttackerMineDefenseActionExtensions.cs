/*
 * Executes an AttackerMineDefenseAction for the building, the attackers in targets and the damage,
 * and returns the result of Execute.
 */
using System.Collections.Generic;

namespace President.Models
{
	internal static class AttackerMineDefenseActionExtensions
	{
		public static AttackerMineDefenseAction ExplodeMine(this IHasUserExecutor user, BuildingModel building, IEnumerable<AttackerModel> targets, int damage)
		{
			var action = new AttackerMineDefenseAction(building, targets, damage);
			return user.Execute(action);
		}
	}
}
