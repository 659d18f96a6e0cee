/*
 * Finishes a building first. Then, when VersionContext.IsCompatibleWith(100) is false, it executes
 * each action taken from the lottery event panel.
 */
using UnityEngine;

namespace President.Models
{
	internal static class FinishBuildingActionExtensions
	{
		public static FinishBuildingAction Complete(this IHasUserExecutor user, BuildingModel model, Features features = null)
		{
			// A model that IsTargeting reports true for is left alone, and null comes back with
			// nothing executed.
			if (model.IsTargeting()) return null;
			
			var action = new FinishBuildingAction(model);
			user.Execute(action);
			
			if (!VersionContext.IsCompatibleWith(100)) {
				var actions = Session.current.LotteryEventPanel().NotNull();
				foreach (var action2 in actions) {
					user.Execute(action2);
				}
			}

			return action;
		}
	}
}
