/*
 * Executes an AttackerCollectItemAction carrying the attacker, the building, the collection time
 * and the damage, and returns the result of Execute.
 */
using System;

namespace President.Models
{
	internal static class AttackerCollectItemActionExtensions
	{
		public static AttackerCollectItemAction AttackerCollectItem(this IHasUserExecutor user, AttackerModel attacker, BuildingModel building, DateTime collectedAt, int damage)
		{
			var action = new AttackerCollectItemAction(attacker, building, collectedAt, damage);
			return user.Execute(action);
		}
	}
}
