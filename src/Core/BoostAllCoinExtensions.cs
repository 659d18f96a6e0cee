/*
 * Extension that copies an existing all-coin boost action into a new one and runs the copy through
 * the user's executor.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class BoostAllCoinExtensions
	{
		public static BoostAllCoinAction BoostAllCoin(this IHasUserExecutor user, BoostAllCoinAction action)
		{
			return user.Execute(new BoostAllCoinAction(action));
		}
	}
}
