/*
 * Extension wrappers over BuildingParameterDef's static level lookups, letting callers step
 * through a building's per-level parameter rows.
 */
using UnityEngine;

using President.Models;
using President.Models.Defs;

namespace Core
{
	static class BuildingParameterExtensions
	{
		public static BuildingParameterDef GetParam (this BuildingDef building, int level)
		{
			return BuildingParameterDef.Get (building, level);
		}

		public static BuildingParameterDef GetNext (this BuildingParameterDef parameter)
		{
			return BuildingParameterDef.GetNext (parameter);
		}

		public static BuildingParameterDef GetNextParameter (this BuildingParameterDef parameter)
		{
			var parameterNext = BuildingParameterDef.GetNext (parameter);
			if (parameterNext != null) {
				return parameterNext;
			} else {
				var buildingPromotion = BuildingPromotionDef.Get (parameter);
				return buildingPromotion == null ? null : buildingPromotion.toParam;
			}
		}

		public static BuildingParameterDef GetPrev (this BuildingParameterDef parameter)
		{
			return BuildingParameterDef.GetPrev (parameter);
		}
	}
}
