/*
 * Two extensions, Sale and Cancel, that build the same delete action for a building and run it
 * through the user's executor; the two differ only in name.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class BuildingDeleteExtensions
	{

		public static BuildingDeleteAction Sale(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BuildingDeleteAction(model);
			return user.Execute(action);
		}

		public static BuildingDeleteAction Cancel(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BuildingDeleteAction(model);
			return user.Execute(action);
		}
	}
}
