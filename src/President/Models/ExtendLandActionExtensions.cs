/*
 * Sums how far range reaches past the user's initial area on all four sides. For example, initial
 * area (10,10)-(20,20) and range (8,9)-(21,20) give 2+1+1+0 = 4.
 */
using UnityEngine;
using President.Models.Defs;
using System.Linq;

namespace President.Models
{
	internal static class ExtendLandActionExtensions
	{
		public static int GetCountOfExtend(UserModel user, RectArea range)
		{
			RectArea userArea = user.area.def.initialSize;
			RectArea targetArea = range;
			
			return userArea.x - targetArea.x +
				(userArea.y - targetArea.y) +
					(targetArea.maxX - userArea.maxX) +
					(targetArea.maxY - userArea.maxY);
		}
	}
}
