using UnityEngine;

namespace President.GeometryUtils
{
	/// <summary>
	/// A point of the plane.
	/// </summary>
	public struct Point
	{
		public readonly float x;
		public readonly float y;

		public Point(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>
	/// A segment from start to end.
	/// </summary>
	public class LineSegment
	{
		public readonly Point start;
		public readonly Point end;

		public LineSegment(Point start, Point end)
		{
			this.start = start;
			this.end = end;
		}

		/// <summary>
		/// The point at rate t along the segment: start at 0, end at 1.
		/// </summary>
		public Point GetBlendedPoint(float t)
		{
			return new Point(start.x + (end.x - start.x) * t, start.y + (end.y - start.y) * t);
		}
	}

	/// <summary>
	/// A directed segment from start to end of the xy plane.
	/// </summary>
	public struct LineSegment2
	{
		public readonly Vector2 start;
		public readonly Vector2 end;

		public LineSegment2(Vector2 start, Vector2 end)
		{
			this.start = start;
			this.end = end;
		}

		/// <summary>
		/// Whether p lies on the right of the line, looking from start to end.
		/// </summary>
		public bool IsRight(Vector2 p)
		{
			var d = end - start;
			var q = p - start;
			return d.x * q.y - d.y * q.x < 0f;
		}

		/// <summary>
		/// The point of the segment nearest to p (in x and y; z stays p's).
		/// </summary>
		public Vector3 Nearest(Vector3 p)
		{
			var d = end - start;
			var lengthSq = d.sqrMagnitude;
			var t = lengthSq > 0f ? Mathf.Clamp01(Vector2.Dot((Vector2)p - start, d) / lengthSq) : 0f;
			var n = start + d * t;
			return new Vector3(n.x, n.y, p.z);
		}
	}
}
