/*
 * Executes an AttackerPutAction for the specialist item at the given level, position and target
 * building, and returns the result of Execute.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	internal static class AttackerPutActionExtensions
	{
		public static AttackerPutAction PutAttacker(this IHasUserExecutor user, SpecialistItemDef item, int level, Vector2 pos, BuildingModel target)
		{
			var action = new AttackerPutAction(item, level, pos, target);
			return user.Execute(action);
		}
	}
}
