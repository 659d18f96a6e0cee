/*
 * Executes an AttackerGenerateAction built from the building, the attacker def, the level, pos and
 * target, and returns the result of Execute.
 */
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	internal static class AttackerGenerateActionExtensions
	{
		public static AttackerGenerateAction generateAttacker(this IHasUserExecutor user, BuildingModel building, AttackerDef attacker, int level, Vector2 pos, BuildingModel target)
		{
			var action = new AttackerGenerateAction(building, attacker, level, pos, target);
			return user.Execute(action);
		}
	}
}
