/*
 * Extension that creates a gold-paid product boost for one building and runs it through the user's
 * executor.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class BoostProductExtensions
	{
		public static BoostProductAction BoostProduct(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BoostProductAction(model);
			return user.Execute(action);
		}
	}
}
