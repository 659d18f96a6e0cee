/*
 * Provides grid search over the building map, plus LINQ filters for building collections.
 * SearchAstar is a best-first search in which each queued cell's priority is its accumulated cost
 * plus a heuristic. A callback decides, for each cell, whether to expand it, skip its neighbours,
 * or end the whole search. SearchAttackerPath runs that search from the target cells toward a
 * single point and caches a cost for each cell in a dictionary the caller owns. SearchNearest is
 * an unweighted breadth-first search, and GetShortestPathOnPlacables uses it with occupied cells
 * acting as walls. The remaining methods are lazy Where filters that chain together.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

namespace President.Models
{
    static class BuildingsExtensions
    {
        /// <summary>
        /// fromsから建物の左下位置を起点として起動して
        /// A*を用いて建物の周りを探索します
        /// </summary>
        public static void SearchAstar(this Buildings buildings, IEnumerable<Vector2> froms, Func<BfsEntry, BfsEntry.Result> callback, Func<Vector2, float> costAtPoint, Func<Vector2, float> scoreToGoal)
        {
            // A cell can be queued several times from different neighbours, so this set makes sure
            // only the first copy dequeued (the lowest priority) is handled.
            var passed = new HashSet<Vector2>();
            var queue = new EasyPriorityQueue<BfsEntry>();

            foreach (var from in froms)
            {
                // Start cells pass through Fixed() before use, and every later cell is one of
                // these plus direction vectors.
                var position = from.Fixed();
                // A start entry's score is the cost of its own cell, so the start cell counts
                // toward every path total. For example, a cost of 1 and a heuristic of 9 give a
                // priority of 10.
                var e = new BfsEntry(position, score: costAtPoint(position));
                queue.Enqueue(e, e.score + scoreToGoal(position));
            }

            while (!queue.Empty())
            {
                var current = queue.Dequeue();

                if (passed.Contains(current.pos))
                {
                    continue;
                }

                passed.Add(current.pos);

                // The callback sees each cell once, in priority order. BREAK drops everything
                // still queued. STOP keeps the cell marked as passed but does not expand its
                // neighbours.
                var result = callback(current);
                if (result == BfsEntry.Result.BREAK)
                {
                    break;
                }
                else if (result == BfsEntry.Result.STOP)
                {
                    continue;
                }

                // There is no bound on the grid here, so the loop ends only when the callback
                // returns BREAK or STOP has closed off every frontier.
                foreach (var dir in DirectionExtensions.All)
                {
                    Vector2 pos = current.pos + dir.GetVector();

                    if (passed.Contains(pos))
                    {
                        continue;
                    }

                    // The score accumulates along the path. If current.score is 3 and this cell
                    // costs 5, next.score is 8, and its priority is 8 plus the heuristic.
                    var next = new BfsEntry(pos, current, current.score + costAtPoint(pos));
                    queue.Enqueue(next, next.score + scoreToGoal(pos));
                }
            }
        }

        /// <summary>
        /// Keys pair the cost with an incrementing id, so no two keys are equal;
        /// SortedDictionary.Add would throw on a duplicate cost.
        /// </summary>
        public class EasyPriorityQueue<T> : SortedDictionary<CTuple<float, int>, T>
        {
            int uniqueId;

            public void Enqueue(T node, float cost)
            {
                this.Add(new CTuple<float, int>(cost, ++uniqueId), node);
            }

            public T Dequeue()
            {
                // ElementAt(0) enumerates to the smallest key under the dictionary's comparer. It
                // throws on an empty queue, so callers check Empty() first.
                var first = this.ElementAt(0);
                this.Remove(first.Key);
                return first.Value;
            }

            public bool Empty()
            {
                return this.Count() == 0;
            }
        }

        /// <summary>
        /// A search node whose previous links lead back to the start cell. Score holds the
        /// accumulated cost and stays 0 in SearchNearest.
        /// </summary>
        public class BfsEntry
        {
            public Vector2 pos;
            public BfsEntry previous;
            public float score;

            /// <summary>
            /// CONTINUE expands the cell, STOP visits it without expanding, and BREAK ends the
            /// search.
            /// </summary>
            public enum Result
            {
                CONTINUE = 0,
                STOP,
                BREAK,
            }

            public BfsEntry(Vector2 pos, BfsEntry previous = null, float score = 0f)
            {
                this.pos = pos;
                this.previous = previous;
                this.score = score;
            }

            /// <summary>
            /// Walks the previous links and prepends each position, so the list runs from the start
            /// cell forward. For a chain A→B→C read from C, the default gives [A,B] and
            /// includeFirst gives [A,B,C].
            /// </summary>
            public List<Vector2> GetPath(bool includeFirst = false)
            {
                var cur = includeFirst ? this : this.previous;
                var list = new LinkedList<Vector2>();

                while (cur != null)
                {
                    list.AddFirst(cur.pos);
                    cur = cur.previous;
                }

                return list.ToList();
            }
        }

        /// <summary>
        /// 攻撃者の取ることのできる最短経路を返します
        /// </summary>
        public static List<Vector2> SearchAttackerPath(this Buildings buildings, Vector2 from, IEnumerable<Vector2> targetRect, Dictionary<Vector2, int> pointCostCache)
        {
            // Stays null if the search ends without ever reaching from.
            List<Vector2> path = null;

            // The search starts at the target cells and stops on reaching from. Because GetPath
            // lists the start cell first, the returned path runs from a target cell to from.
            buildings.SearchAstar(targetRect, (current) =>
            {
                if (current.pos == from)
                {
                    path = current.GetPath(includeFirst: true);

                    return BfsEntry.Result.BREAK;
                }

                return BfsEntry.Result.CONTINUE;
            },
            (x) =>
            {
                int cost;

                // 前回のキャッシュ結果を使用してちょっとだけ重い処理になる所を補う
                if (!pointCostCache.TryGetValue(x, out cost))
                {
                    // Cells placable for an animal cost 1 and all others cost 5, so the search
                    // prefers placable cells but can still cross others. Cached entries are kept
                    // across calls and never refreshed here.
                    cost = Grid.GridFacade.Instance.IsPlacableForAnimal(x, false) ? 1 : 5;
                    pointCostCache.Add(x, cost);
                }

                return cost;
            },
            (x) => {
                // The heuristic is the squared straight-line distance to from. A cell offset by
                // (3,4) scores 25.
                return (x - from).sqrMagnitude;
            }
            );

            return path;
        }

        /// <summary>
        /// A FIFO queue visits cells in order of step count. The seeds come from
        /// from.ExpandFourDirections() and have no previous link.
        /// </summary>
        public static void SearchNearest(this Buildings buildings, Vector2 from, Func<BfsEntry, BfsEntry.Result> callback)
        {
            var queue = new Queue<BfsEntry>();
            var passed = new HashSet<Vector2>();

            foreach (var pos in from.ExpandFourDirections())
            {
                queue.Enqueue(new BfsEntry(pos));
            }

            while (queue.Any())
            {
                var current = queue.Dequeue();

                if (passed.Contains(current.pos))
                {
                    continue;
                }

                passed.Add(current.pos);

                var result = callback(current);

                if (result == BfsEntry.Result.BREAK)
                {
                    break;
                }
                else if (result == BfsEntry.Result.STOP)
                {
                    continue;
                }

                foreach (var dir in DirectionExtensions.All)
                {
                    // Neighbours are queued without checking passed; duplicates are dropped when
                    // dequeued. With no bound, only BREAK or STOP end the search.
                    queue.Enqueue(new BfsEntry(current.pos + dir.GetVector(), previous: current));
                }
            }
        }

        /// <summary>
        /// Occupancy is tested after cond, so an occupied cell can still be the goal, but an
        /// occupied cell is never crossed. GetPath is called without includeFirst, so the path
        /// starts at a seed cell and excludes the matching cell.
        /// </summary>
        public static List<Vector2> GetShortestPathOnPlacables(this Buildings buildings, Vector2 from, Func<Vector2, bool> cond)
        {
            List<Vector2> path = null;

            buildings.SearchNearest(from, (current) =>
            {
                if (cond(current.pos))
                {
                    path = current.GetPath();
                    return BfsEntry.Result.BREAK;
                }

                if (buildings.GetAt(current.pos) != null)
                {
                    return BfsEntry.Result.STOP;
                }

                return BfsEntry.Result.CONTINUE;
            });

            return path;
        }

        /// <summary>
        /// Keeps completed buildings whose def allows multiples, is not mining, and which are not
        /// in broken-restore state.
        /// </summary>
        public static IEnumerable<BuildingModel> Deckable(this IEnumerable<BuildingModel> src)
        {
            return src
                .Completed()
                .Where(x =>
                    x.def.canMulti && !x.def.isMining
                    && !x.IsBrokenRestore()
                );
        }

        public static IEnumerable<BuildingModel> Completed(this IEnumerable<BuildingModel> src)
        {
            return src.Where(x => x.completed);
        }

        public static IEnumerable<BuildingModel> NotCompleted(this IEnumerable<BuildingModel> src)
        {
            return src.Where(x => !x.completed);
        }

        public static IEnumerable<BuildingModel> NotCompletable(this IEnumerable<BuildingModel> src)
        {
            return src.Where(x => !x.isCompletable);
        }

        public static IEnumerable<BuildingModel> Available(this IEnumerable<BuildingModel> src)
        {
            return src.Where(x => x.available);
        }

        public static IEnumerable<BuildingModel> Own(this IEnumerable<BuildingModel> src, UserModel user)
        {
            return src.Where(x => UserModelExteisions.IsSameUser(user, x.user));
        }

        public static IEnumerable<BuildingModel> Own(this IEnumerable<BuildingModel> src, Users.Ref user)
        {
            return src.Where(x => UserModelExteisions.IsSameUser(user, x.user));
        }

        /// <summary>
        /// Matches buildings whose owner is the same user or on the same team, by way of
        /// IsSameUserOrTeam.
        /// </summary>
        public static IEnumerable<BuildingModel> OwnedByTeam<T>(this IEnumerable<BuildingModel> src, T user)
            where T : IHasTeamId, IHasUserId
        {
            return src.Where(x => x.user.IsSameUserOrTeam(user));
        }

        public static IEnumerable<BuildingModel> HasBuyoutArea(this IEnumerable<BuildingModel> src)
        {
            // Buyout-supplier buildings that are also available.
            return src.Where(x => x.def.isBuyoutSupplier).Available();
        }

        public static IEnumerable<BuildingModel> HasHappening(this IEnumerable<BuildingModel> src)
        {
            return src.Where(x => x.hasHappening);
        }
    }
}
