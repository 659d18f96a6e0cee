/*
 * Provides set operations and contour tracing for IArea, treated as a collection of Vector2 grid
 * cells. Sub and IsCollided load both areas into shared static HashSet buffers and then apply
 * HashSet algebra. GetEdge walks the outline from the top-left cell, using s_dirs and s_offsets to
 * pick the next neighbour.
 */
using President;
using President.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President {
	static class AreaExtensions {
		static private Comparison<Vector2> dwr = null;
		/// <summary>
		/// These static scratch sets are shared by every call to Sub and IsCollided.
		/// </summary>
		static private HashSet<Vector2> m_setBuffer1 = new HashSet<Vector2>(Vector2Comparer.comparer);
		static private HashSet<Vector2> m_setBuffer2 = new HashSet<Vector2>(Vector2Comparer.comparer);
		static private HashSet<Vector2> m_setBuffer3 = new HashSet<Vector2>(Vector2Comparer.comparer);

		/// <summary>
		/// Consecutive indices turn by 45 degrees in the same direction, so (dir + i) % 8 sweeps
		/// all eight neighbours in order.
		/// </summary>
		static readonly List<Vector2> s_dirs = new List<Vector2> {
				new Vector2(-1, -1),// left down
				new Vector2(+0, -1),// down
				new Vector2(+1, -1),// right donw
				new Vector2(+1, +0),// right
				new Vector2(+1, +1),// right up
				new Vector2(+0, +1),// up
				new Vector2(-1, +1),// left up
				new Vector2(-1, +0),// left
		};
		/// <summary>
		/// This table is indexed by the last direction taken and gives the index where the next
		/// neighbour scan starts. For example, after stepping right (3), the scan starts at right
		/// down (2).
		/// </summary>
		static readonly List<int> s_offsets = new List<int> {
			6,//left down
			0,0,//left down, down
			2,2,//down, right down
			4,4,//right down, right
			6,//right,
		};
		static private List<Vector2> m_listBuffer1 = new List<Vector2>();

		public static bool IsEmpty(this IArea area) {
			return area.Count == 0;
		}

		public static FreeArea Sub(this IArea area, IArea other) {
			m_setBuffer1.Reset(area);
			m_setBuffer2.Reset(other);
			m_setBuffer1.ExceptWith(m_setBuffer2);

			return new FreeArea(m_setBuffer1);
		}

		public static bool IsCollided(this IArea area, IArea other) {
			m_setBuffer1.Reset(area);
			m_setBuffer2.Reset(other);
			m_setBuffer1.IntersectWith(m_setBuffer2);

			return m_setBuffer1.Count > 0;
		}

		public static bool IsSuperSetOf(this IArea area, IArea other) {
			// When other is empty, this returns true.
			return other.All(x => area.Contains(x));
		}

		public static bool IsSuperSetOf(this IEnumerable<IArea> areaes, IArea other) {
			// Each cell of other may be covered by a different area in the collection.
			return other.All(x => areaes.Any(y => y.Contains(x)));
		}

		// area를 쪼갠다.
		public static IEnumerable<IArea> Split(this IArea area) {
			HashSet<Vector2> pools = new HashSet<Vector2>(Vector2Comparer.comparer);

			foreach (Vector2 point in area) {
				foreach (var b in area.SplitInternal(pools, point))
					yield return b;
			}

			if (pools.Count > 0) {
				yield return new FreeArea(pools);
			}

			yield break;
		}

		public static IEnumerable<Vector2> GetWholeEdge(this IArea area) {
			HashSet<Vector2> pools = new HashSet<Vector2>(Vector2Comparer.comparer);

			foreach (Vector2 point in area) {
				foreach (var b in area.GetEdgeInternal(pools, point))
					yield return b;
			}

			yield break;
		}


		public static IEnumerable<Vector2> GetEdge(this IArea area) {
			// lastDir 6 makes the first scan start at s_offsets[6] = 4, which is right up.
			return GetEdge(area, 6, GetLeftUp(area));
		}

		public static IEnumerable<Vector2> GetEdge(this IArea area, int lastDir, Vector2 start) {
			Vector2 now = start;

			do {
				yield return now;

				bool hasSearched = false;
				for (int i = 0; i < 8; i++) {
					// The index wraps around, so a start of 6 with i = 3 gives 9 % 8 = 1.
					int dir = (s_offsets[lastDir] + i) % 8;
					Vector2 newPos = now + s_dirs[dir];

					if (area.Contains(newPos)) {
						lastDir = dir;
						now = newPos;
						hasSearched = true;
						break;
					}
				}

				// A single-cell area yields only itself. In a larger area, a cell with no
				// neighbour throws.
				if (!hasSearched && area.Count == 1)
					yield break;
				if (!hasSearched)
					throw new System.InvalidOperationException("invalid area");
			}
			while (start != now);
		}

		public static Vector2 GetLeftUp(this IArea area) {
			if (area is CombinedArea) {
				return (area as CombinedArea).GetLeftUpImpl();
			}

			else {
				m_listBuffer1.Clear();
				m_listBuffer1.AddRange(area);
				List<Vector2> list = m_listBuffer1;
				// The y comparison is scaled by 10, so it outweighs the x comparison, which is at
				// most ±1. This sorts by descending y and then ascending x.
				list.Sort((x, y) => {
					return -(x.y.CompareTo(y.y) * 10) + x.x.CompareTo(y.x);
				});
				// First throws on an empty area.
				return list.First();
			}
		}

		public static bool EqualArea(this IArea area, IArea other) {
			var a = new HashSet<Vector2>(area, Vector2Comparer.comparer);
			var b = new HashSet<Vector2>(other, Vector2Comparer.comparer);

			// The areas are equal when each is a subset of the other under Vector2Comparer.
			return a.IsSubsetOf(b) && b.IsSubsetOf(a);
		}
	}
}
