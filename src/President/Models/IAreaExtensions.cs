/*
 * Provides set and outline operations on areas, which enumerate as Vector2 cells: difference,
 * overlap and containment tests, splitting into 4-connected pieces, and tracing outlines. Sub,
 * IsCollided, Split, GetWholeEdge and GetLeftUp work in static buffers that every call shares.
 * Split and GetWholeEdge keep their buffer in use until enumeration ends, so those iterators must
 * be consumed before another call that uses the same buffer. GetWholeEdge builds on GetEdge, which
 * starts from GetLeftUp and steps from cell to cell using s_dirs and s_offsets, while CombinedArea
 * supplies its own split and left-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models
{
    static class IAreaExtensions
    {
        /// <summary>
        /// Buffer 1 serves Sub, IsCollided and Split, buffer 2 holds the other area in Sub and
        /// IsCollided, and buffer 3 records traced cells in GetWholeEdge.
        /// </summary>
        private readonly static HashSet<Vector2> m_setBuffer1 = new HashSet<Vector2>(Vector2Comparer.comparer);
        private readonly static HashSet<Vector2> m_setBuffer2 = new HashSet<Vector2>(Vector2Comparer.comparer);
        private readonly static HashSet<Vector2> m_setBuffer3 = new HashSet<Vector2>(Vector2Comparer.comparer);

        /// <summary>
        /// The eight neighbours in order around a cell, starting at (-1,-1); odd indices 1, 3, 5
        /// and 7 are the straight neighbours, and even indices are the diagonals.
        /// </summary>
        private readonly static List<Vector2> s_dirs = new List<Vector2> { 
            new Vector2(-1,-1), new Vector2(0,-1), new Vector2(1,-1), new Vector2(1,0), new Vector2(1,1), new Vector2(0,1), new Vector2(-1,1), new Vector2(-1,0)  
        };
        /// <summary>
        /// Indexed by the direction of the last step, this gives the index where the next neighbour
        /// scan begins: after a step with index 3, (1,0), the scan starts at index 2, (1,-1), and
        /// runs 2, 3, 4 and on through 1.
        /// </summary>
        private readonly static List<int> s_offsets = new List<int> { 
            6, 0, 0, 2, 2, 4, 4, 6
        };
        private readonly static List<Vector2> m_listBuffer1 = new List<Vector2>();

        /// <summary>
        /// 空のエリアかどうか
        /// </summary>
        /// <summary>
        /// The positions the area covers.
        /// </summary>
        public static IEnumerable<Vector2> ToArea(this IArea area)
        {
            return area;
        }

        public static bool IsEmpty(this IArea area)
        {
            return area.Count == 0;
        }

        /// <summary>
        /// エリアの差分
        /// </summary>
        public static FreeArea Sub(this IArea area, IArea other)
        {
            m_setBuffer1.Reset(area);
            m_setBuffer2.Reset(other);
            // The result holds the cells of area that are not in other.
            m_setBuffer1.ExceptWith(m_setBuffer2);

            return new FreeArea(m_setBuffer1);
        }

        /// <summary>
        /// 他のエリアと一部でも被っているか
        /// </summary>
        public static bool IsCollided(this IArea area, IArea other)
        {
            m_setBuffer1.Reset(area);
            m_setBuffer2.Reset(other);
            m_setBuffer1.IntersectWith(m_setBuffer2);

            return m_setBuffer1.Count > 0;
        }

        /// <summary>
        /// 他のエリアを内包しているか
        /// </summary>
        public static bool IsSuperSetOf(this IArea area, IArea other)
        {
            // An empty other is a subset of anything, so the result is true.
            return other.All(x => area.Contains(x));
        }

        /// <summary>
        /// 複数のエリアで他のエリアを内包しているか
        /// </summary>
        public static bool IsSuperSetOf(this IEnumerable<IArea> areaes, IArea other)
        {
            // Each cell of other must lie in at least one of areaes, and different cells may come
            // from different areas.
            return other.All(x => areaes.Any(y => y.Contains(x)));
        }


        /// <summary>
        /// 離れ離れになっているエリアを分ける
        /// </summary>
        public static IEnumerable<IArea> Split(this IArea area)
        {
            // A connected area, or a CombinedArea through SplitImpl, is returned without the flood
            // fill below.
            if (area.connected)
            {
                yield return area;
                yield break;
            }
            if (area is CombinedArea)
            {
                foreach (var ret in (area as CombinedArea).SplitImpl())
                {
                    yield return ret;
                }
                yield break;
            }
            // Only the four straight steps count, so cells that touch only at a corner end up in
            // separate pieces.
            var dirs = new Vector2[]{ new Vector2(1,0),new Vector2(-1,0),new Vector2(0,1),new Vector2(0,-1)};
            m_setBuffer1.Reset(area);
            var unusedPoints = m_setBuffer1;

            while (unusedPoints.Count > 0)
            {
                var currentArea = new FreeArea();
                var searchingPoints = new Queue<Vector2>();

                // 開始点を一つとって初期化
                {
                    var p = unusedPoints.First();
                    searchingPoints.Enqueue(p);
                    // Removing cells as they are queued keeps every cell in exactly one piece and
                    // queues it only once.
                    unusedPoints.Remove(p);
                    currentArea.Append(p);
                }

                while (searchingPoints.Count > 0)
                {
                    var p = searchingPoints.Dequeue();
                    foreach (var d in dirs)
                    {
                        if (unusedPoints.Contains(p + d))
                        {
                            searchingPoints.Enqueue(p + d);
                            currentArea.Append(p + d);
                            unusedPoints.Remove(p + d);
                        }
                    }
                }
                yield return currentArea;
            }

        }

        /// <summary>
        /// 欠けも含めた外周一周を取得
        /// </summary>
        public static IEnumerable<Vector2> GetWholeEdge(this IArea area)
        {
            // Records the cells traced so far so that later scans skip them; the cells yielded are
            // not deduplicated.
            var usedEdges = m_setBuffer3.Reset();
            foreach (var p in area.GetEdge())
            {
                usedEdges.Add(p);
                yield return p;
            }
            foreach (var p in area)
            {
                if (usedEdges.Contains(p)) 
                    continue;
                // Checks only the straight neighbours (indices 1, 3, 5 and 7); the first missing
                // one, such as a hole, starts a new trace from p with that index as the last
                // direction.
                var dir = 0;
                while (dir < 4)
                {
                    var searchingDir = dir * 2 + 1;
                    var nextPos = s_dirs[searchingDir] + p;
                    if (!area.Contains(nextPos))
                    {
                        foreach (var point in area.GetEdge(searchingDir, p))
                        {
                            usedEdges.Add(point);
                            yield return point;
                        }
                        break;
                    }
                    dir++;
                }
            }
        }

        /// <summary>
        /// 外周を取得
        /// </summary>
        public static IEnumerable<Vector2> GetEdge(this IArea area)
        {
            // Passing s_offsets[0], which is 6, as the last direction makes the first scan start
            // at s_offsets[6], index 4 (1,1), then continue through 5, 6, 7, 0, 1, 2 and 3.
            return area.GetEdge(s_offsets[0], area.GetLeftUp());
        }

        /// <summary>
        /// 開始点と、見つけてきた一つ前の座標(方向)から外周を取得
        /// </summary>
        public static IEnumerable<Vector2> GetEdge(this IArea area, int lastDir, Vector2 start)
        {
            var current = start;
            do
            {
                // start is yielded once, on entry, and the loop ends when a step lands on it
                // again, without yielding it a second time.
                yield return current;
                var found = false;
                for (var i = 0; i < s_dirs.Count; i++)
                {
                    // The first neighbour in the area, in s_dirs order from the offset for
                    // lastDir, is taken, and that step becomes the new lastDir.
                    var searchingIndex = (s_offsets[lastDir] + i) % s_dirs.Count;
                    var p = current + s_dirs[searchingIndex];
                    if (area.Contains(p))
                    {
                        lastDir = searchingIndex;
                        current = p;
                        found = true;
                        break;
                    }
                }
                // With no neighbour at all, a one-cell area ends after yielding its single cell,
                // and any larger area throws InvalidOperationException.
                if (!found)
                {
                    if (area.Count == 1)
                        yield break;
                    throw new InvalidOperationException("invalid area");
                }
            }
            while (start != current);
        }

        /// <summary>
        /// 外周の左上を求める
        /// </summary>
        public static Vector2 GetLeftUp(this IArea area)
        {
            if (area is CombinedArea)
            {
                return (area as CombinedArea).GetLeftUpImpl();
            }
            m_listBuffer1.Clear();
            m_listBuffer1.AddRange(area);
            // A difference in y weighs 10 against 1 for x and is negated, so the highest y comes
            // first and ties go to the lowest x; from (0,0), (2,5) and (1,5) this picks (1,5). An
            // empty area makes First throw.
            m_listBuffer1.Sort((x, y) => -(x.y.CompareTo(y.y) * 10) + (x.x.CompareTo(y.x)));

            return m_listBuffer1.First();
        }


        /// <summary>
        /// エリアが完全に一致するかどうか
        /// </summary>
        public static bool EqualArea(this IArea area, IArea other)
        {
            var areaPoints = new HashSet<Vector2>(area, Vector2Comparer.comparer);
            var otherPoints = new HashSet<Vector2>(other, Vector2Comparer.comparer);
            // Uses fresh sets instead of the shared buffers, and testing subset both ways ignores
            // duplicates and order.
            return areaPoints.IsSubsetOf(otherPoints) && otherPoints.IsSubsetOf(areaPoints);
        }
    }
}
