/*
 * Executes a BuildingUpdateAction for buildings that were moved or rotated. It returns null,
 * without executing anything, when nothing changed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace President.Models
{
	internal static class BuildingUpdateActionExtensions
	{
		public static BuildingUpdateAction Modify(this IHasUserExecutor user, BuildingModel model, Vector2 pos, bool rotate, PriceModel price)
		{
			// A single model whose pos and rotation already equal pos and rotate counts as no
			// change.
			if (model.pos == pos && model.rotation == rotate) return null;
			
			var entry = new BuildingUpdateAction.Entry(model, pos, rotate);
			var action = new BuildingUpdateAction(new List<BuildingUpdateAction.Entry>{entry}, price);
			return user.Execute(action);
		}

		public static BuildingUpdateAction Modify(this IHasUserExecutor user, List<CTuple<BuildingModel, President.Grid.TemporaryBuildingModel>> updates, PriceModel price)
		{
			// All is true for an empty list, so passing no updates also returns null. Otherwise
			// every pair becomes an entry, unchanged pairs included.
			if (updates.All(x => x.first.pos == x.second.pos && x.first.rotation == x.second.rotation)) {
				return null;
			}
			
			// Select is lazy, so the entries are built from the temporary models' pos and rotation
			// only when the sequence is enumerated.
			IEnumerable<BuildingUpdateAction.Entry> entries = updates.Select(x => new BuildingUpdateAction.Entry(x.first, x.second.pos, x.second.rotation));
			return user.Execute(new BuildingUpdateAction(entries, price));
		}
	}
}
