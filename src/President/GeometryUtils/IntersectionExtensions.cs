/*
 * Reads an intersection stored as a segment paired with an optional parameter along it.
 * GetBlendedPoint needs IsValid to be true, because reading a missing Value throws
 * InvalidOperationException.
 */
using System.Collections.Generic;

namespace President.GeometryUtils
{
	internal static class IntersectionExtensions
	{
		public static bool IsValid(this KeyValuePair<LineSegment, float?> inter)
		{
			return inter.Value.HasValue;
		}

		public static Point GetBlendedPoint(this KeyValuePair<LineSegment, float?> inter)
		{
			var segment = inter.Key;
			return segment.GetBlendedPoint(inter.Value.Value);
		}
	}

}
