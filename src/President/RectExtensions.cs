/*
 * Converts rects and points between absolute coordinates and coordinates relative to a containing
 * rect. It also builds a bounding rect from a set of points and mirrors a rect vertically inside
 * another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace President
{
    public static class RectExtensions
    {
        public static Rect Normalize(this Rect rect, Rect target)
        {
            // With rect (0, 0, 200, 100), a target min of (50, 25) becomes (0.25, 0.25).
            var p1 = Rect.PointToNormalized(rect, target.min);
            var p2 = Rect.PointToNormalized(rect, target.max);
            return Rect.MinMaxRect(p1.x, p1.y, p2.x, p2.y);
        }

        public static Vector2 Normalize(this Rect rect, Vector2 pos)
        {
            return Rect.PointToNormalized(rect, pos);
        }

        public static Rect Denormalize(this Rect rect, Rect target)
        {
            var p1 = Rect.NormalizedToPoint(rect, target.min);
            var p2 = Rect.NormalizedToPoint(rect, target.max);
            return Rect.MinMaxRect(p1.x, p1.y, p2.x, p2.y);
        }

        public static Vector2 Denormalize(this Rect rect, Vector2 pos)
        {
            return Rect.NormalizedToPoint(rect, pos);
        }
				
		public static Rect ToMinMaxRect(this IEnumerable<Vector2> points)
		{
			var x0 = points.MinOrDefault (x => x.x);
			var x1 = points.MaxOrDefault (x => x.x);
			var y0 = points.MinOrDefault (x => x.y);
			var y1 = points.MaxOrDefault (x => x.y);
			// Width and height come from the points that hold the extreme x and y values.
			return new Rect (x0.x, y0.y, x1.x - x0.x, y1.y - y0.y);
		}

        public static Rect VFlip(this Rect rect, Rect target)
        {
            // Mirrors across the horizontal center of rect: with rect spanning y 0 to 100 and
            // target spanning y 10 to 30, bottom is 70, so the result spans y 70 to 90.
            var bottom = rect.yMin + rect.yMax - target.yMax;
            return new Rect(target.xMin, bottom, target.width, target.height);
        }
    }
}
