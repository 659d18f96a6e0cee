/*
 * Extension that creates a left action for one building and runs it through the user's executor.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class BuildingLeftExtensions
	{
		public static BuildingLeftAction LeftBuilding(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BuildingLeftAction(model);
			return user.Execute(action);
		}
	}
}
