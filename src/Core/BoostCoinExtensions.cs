/*
 * Extension that creates a gold-paid coin boost for one building and hands it to the user's
 * executor.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace Core
{
	static class BoostCoinExtensions
	{
		public static BoostCoinAction BoostCoin(this IHasUserExecutor user, BuildingModel model)
		{
			var action = new BoostCoinAction(model);
			return user.Execute(action);
		}
	}
}
