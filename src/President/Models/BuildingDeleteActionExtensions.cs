/*
 * Sale and Cancel both execute a BuildingDeleteAction for the model and return the result of
 * Execute. As shown, the two behave identically.
 */
using UnityEngine;
using President.Grid;

namespace President.Models
{
	internal static class BuildingDeleteActionExtensions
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
