/*
 * Extension that creates a recovery action for one building and runs it through the user's
 * executor, returning Execute's result.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class AttackerRecoveryExtensions
	{
		public static AttackerBuildingRecoveryAction RecoveryBuilding(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new AttackerBuildingRecoveryAction(model);
			return user.Execute(action);
		}
	}
}
