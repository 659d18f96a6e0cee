/*
 * Wraps one building in a new breakdown action and runs it through the user's executor, returning
 * what Execute gives back.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class AttackerBreakdownExtensions
	{
		public static AttackerBuildingBreakdownAction BreakdownBuilding(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new AttackerBuildingBreakdownAction(model);
			return user.Execute(action);
		}
	}
}
