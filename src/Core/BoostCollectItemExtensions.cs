/*
 * Extension that creates a gold-paid collection-item boost for one building and runs it through
 * the user's executor, returning Execute's result.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class BoostCollectItemExtensions
	{
		public static BoostCollectItemAction BoostCollectItem(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BoostCollectItemAction(model);
			return user.Execute(action);
		}
	}
}
