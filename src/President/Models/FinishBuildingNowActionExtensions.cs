/*
 * Executes a FinishBuildingNowAction with its price. Then, when
 * VersionContext.IsCompatibleWith(100) is false, it executes each lottery event panel action. It
 * returns the finish action itself.
 */
using UnityEngine;

namespace President.Models
{
	internal static class FinishBuildingNowActionExtensions
	{
		public static FinishBuildingNowAction CompleteNow(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null)
		{
			var action = new FinishBuildingNowAction(model, price);
			user.Execute(action);

			if (!VersionContext.IsCompatibleWith(100)) {
				var actions = Session.current.LotteryEventPanel();
				foreach (var action2 in actions) {
					user.Execute(action2);
				}
			}

			return action;
		}
	}
}
