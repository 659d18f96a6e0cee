/*
 * Executes an AttackerPutDefenderAction with the defender def, its level and position, the
 * attacker it targets and its building, and returns the result of Execute.
 */
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	internal static class AttackerPutDefenderActionExtensions
	{
		public static AttackerPutDefenderAction PutDefender(this IHasUserExecutor user, AttackerDef attacker, int level, Vector2 pos, AttackerModel target, BuildingModel building)
		{
			var action = new AttackerPutDefenderAction(attacker, level, pos, target, building);
			return user.Execute(action);
		}
	}
}
