/*
 * Keeps a graph of buildings whose cells sit in a position map, links neighbouring buildings as
 * they are added, and answers connectivity and path queries over those links. Add and Remove keep
 * each node's group id current by flood-filling the affected component, so IsConnected only has to
 * compare group ids. GetPath and Find run breadth-first searches over the links. Each search or
 * flood stamps the nodes it visits with a fresh number from BuildingNode's static context counter,
 * so visited marks never have to be cleared between searches. Subclasses choose which buildings
 * take part and which sides may connect by overriding IsTarget and GetDirections, and can react to
 * every change in OnChangeState.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// A graph node for one building. context holds the stamp of the last search or flood that
	/// visited it, and group holds the id of its connected component.
	/// </summary>
	public class BuildingNode
        : Node<BuildingNode>
    {
        public BuildingModel building;
        public int context;
        public int group;
        public Vector2 pos;

        /// <summary>
        /// These counters are static, so stamps and group ids come from one sequence shared by
        /// every ConnectedBuildings object. Each Generate call pre-increments, so the value it
        /// returns is larger than any value handed out before and no node carries it yet.
        /// </summary>
        private static int s_searchingContext;
        private static int s_currentGroup;

        public static int GenerateContext() { return ++s_searchingContext; }
        public static int GenerateGroup() { return ++s_currentGroup; }

        public BuildingNode(BuildingModel model)
        {
            building = model;
            pos = model.pos;
        }
    }

    public class ConnectedBuildings
    {
        protected PositionMap<BuildingNode> m_buildingsMap;
        /// <summary>
        /// Nodes are kept here in insertion order, and Remove takes each node back out.
        /// </summary>
        protected LinkedList<BuildingNode> m_collection;

        // 재사용
        private static Vector2[] dirs = new Vector2[] {
            new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, -1), new Vector2(0, 1)
        };

        /// <summary>
        /// These buffers are reused by GetPathFromExternals on each call, and they are reset before
        /// being filled again.
        /// </summary>
        private List<BuildingNode> m_starts;
        private HashSet<BuildingModel> m_ends;

        public ConnectedBuildings()
        {
            m_buildingsMap = new PositionMap<BuildingNode>(x => Core.BuildingGeometryExtensions.GetArea(x.building));
            m_collection = new LinkedList<BuildingNode>();
            
            m_starts = new List<BuildingNode>();
            m_ends = new HashSet<BuildingModel>();
        }

        /// <summary>
        /// By default all four diagonal sides may connect. Add links two buildings only when the
        /// neighbour's own directions also Match the probed direction.
        /// </summary>
        protected virtual IEnumerable<Direction> GetDirections(BuildingModel building)
        {
            yield return Direction.UL;
            yield return Direction.UR;
            yield return Direction.BL;
            yield return Direction.BR;
        }

        protected virtual bool IsTarget(BuildingModel model)
        {
            return true;
        }

        public BuildingNode Get(Vector2 pos)
        {
            return m_buildingsMap.Get(pos);
        }

        public void Add(BuildingModel model)
        {
            Add(model, Core.BuildingGeometryExtensions.GetArea(model));
        }

        /// <summary>
        /// Buildings rejected by IsTarget are ignored entirely. For each allowed direction, this
        /// probes the single cell at area.pos plus that direction's vector, and links to the node
        /// found there when the check above passes.
        /// </summary>
        public void Add(BuildingModel model, RectArea area)
        {
            if (!IsTarget(model))
            {
                return;
            }

            var node = new BuildingNode(model);
            foreach (var dir in GetDirections(model))
            {
                var pos = area.pos + DirectionExtensions.GetVector(dir);

                var other = m_buildingsMap.Get(pos);
                if (other != null && GetDirections(other.building).Match(dir))
                {
                    Node<BuildingNode>.Link(node, other);
                }
            }

            // Floods the new node's whole component with a fresh group id. If the new building
            // bridges groups 3 and 8, every node of both groups ends up with the one new id.
            MakeGroup(node, BuildingNode.GenerateContext());

            // The node is marked only after linking, so the map lookups above can never return the
            // new node itself.
            m_buildingsMap.Mark(node, area);
            m_collection.AddLast(node);

            OnChangeState();
        }

        public void Remove(BuildingModel model)
        {
            Remove(model, Core.BuildingGeometryExtensions.GetArea(model));
        }

        protected virtual void OnChangeState()
        {
        }

        /// <summary>
        /// The node is looked up by area.pos, so the model must have been added with an area that
        /// has the same position.
        /// </summary>
        public void Remove(BuildingModel model, RectArea area)
        {
            if (!IsTarget(model))
            {
                return;
            }

            var node = m_buildingsMap.Get(area.pos);

            // The neighbours are copied first because UnlinkFromOthers empties node.others.
            var neighbors = node.others.ToList();
            node.UnlinkFromOthers();

            m_buildingsMap.Unmark(node, area);

            // All neighbours share one context. Removing bridge B between A and C floods A's side
            // into a new group. C then gets its own group only if the first flood did not reach
            // it; if it did, C is already stamped and keeps A's new group.
            var searchContext = BuildingNode.GenerateContext();
            foreach (var other in neighbors)
            {
                MakeGroup(other, searchContext);
            }

            m_collection.Remove(node);
            OnChangeState();
        }

        /// <summary>
        /// Breadth-first flood over the links. A node can be queued several times through different
        /// links, and the context check processes it only once. A new group id is consumed even
        /// when the start node is already stamped, in which case nothing changes.
        /// </summary>
        private void MakeGroup(BuildingNode node, int context)
        {
            var group = BuildingNode.GenerateGroup();
            var searches = new Queue<BuildingNode>();
            searches.Enqueue(node);

            while (searches.Count > 0)
            {
                var current = searches.Dequeue();
                if (current.context == context)
                {
                    continue;
                }

                current.context = context;
                current.group = group;

                foreach (var other in current.others)
                {
                    searches.Enqueue(other);
                }
            }
        }

        /// <summary>
        /// The start and end buildings need not be in the map themselves. The search starts from
        /// the nodes on cells around externalStart and stops at any building on a cell around
        /// externalEnd.
        /// </summary>
        public List<BuildingModel> GetPathFromExternals(BuildingModel externalStart, BuildingModel externalEnd)
        {
            m_starts.Reset();
            m_ends.Reset();

            foreach(var pos in externalStart.GetNeighboringPositions())
            {
                var node = m_buildingsMap.Get(pos);
                if (node != null) m_starts.Add(node);
            }

            foreach(var pos in externalEnd.GetNeighboringPositions())
            {
                var node = m_buildingsMap.Get(pos);
                if (node != null) m_ends.Add(node.building);
            }

            return GetPath(m_starts, m_ends);
        }

        /// <summary>
        /// Breadth-first search from all starts at once. It returns at the first dequeued node
        /// whose building is in ends, so the path has the fewest links and includes both its first
        /// and last building. The result is null when starts is empty or no end can be reached; a
        /// start that is itself an end gives a one-element path.
        /// </summary>
        private List<BuildingModel> GetPath(List<BuildingNode> starts, HashSet<BuildingModel> ends)
        {
            var context = BuildingNode.GenerateContext();

            var nodes = new Queue<PathEntry>();
            foreach(var start in starts)
	        {
                nodes.Enqueue(new PathEntry(start));
	        }

            while(nodes.Count > 0)
            {
                var node = nodes.Dequeue();
                // Nodes are stamped when dequeued rather than when queued, so a node may be queued
                // more than once. The copy dequeued first decides the predecessor used in the
                // path.
                node.node.context = context;

                if(ends.Contains(node.node.building))
                {
                    return Retrieve(node);
                }

                foreach (var other in node.node.others)
                {
                    if (other.context == context)
                    {
                        continue;
                    }

                    nodes.Enqueue(new PathEntry(other, node));
                }
            }

            return null;
        }

        /// <summary>
        /// Floods from start through the nodes that isTarget accepts, stamping them with the
        /// caller's context. Rejected nodes are neither stamped nor expanded, so they cut the
        /// flood. The context should come from GenerateContext, because nodes already holding it
        /// stop the flood.
        /// </summary>
        public void MarkNode(BuildingNode start, System.Func<BuildingNode, bool> isTarget, int context)
        {
            Queue<BuildingNode> searches = new Queue<BuildingNode>();
            searches.Enqueue(start);

            while (searches.Any())
            {
                var current = searches.Dequeue();
                if (!isTarget(current)) continue;
                if (current.context == context) continue;

                current.context = context;

                foreach (var other in current.others)
                {
                    searches.Enqueue(other);
                }
            }
        }

        /// <summary>
        /// Example: with start (3,3), the search first tests (2,3), (4,3), (3,2) and (3,4) with
        /// isGoal. Only when none of them is a goal does it search outward from the nodes on those
        /// four cells.
        /// </summary>
        public bool Find(Vector2 start, System.Func<Vector2, bool> isGoal)
        {
            var context = BuildingNode.GenerateContext();

            if(dirs.Any(x => isGoal(start + x)))
            {
                return true;
            }

            var searches = new Queue<BuildingNode>();
            foreach(var node in dirs.Select(x => Get(start + x)).NotNull())
            {
                searches.Enqueue(node);
            }

            while(searches.Any())
            {
                var current = searches.Dequeue();
                if (current.context == context) continue;

                current.context = context;

                // Only the four cells around the building's pos are tested, not cells around its
                // whole area.
                if(dirs.Any(x => isGoal(current.building.pos + x)))
                {
                    return true;
                }

                foreach (var other in current.others)
                {
                    searches.Enqueue(other);
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the previous links from the end back to the start. AddFirst puts the start
        /// building first in the result.
        /// </summary>
        private List<BuildingModel> Retrieve(PathEntry entry)
        {
            var collection = new LinkedList<BuildingModel>();
            for (var node = entry; node != null; node = node.previous)
            {
                collection.AddFirst(node.node.building);
            }

            return collection.ToList();
        }

        /// <summary>
        /// Nodes on the cells around the building, with empty cells dropped and duplicates removed
        /// by BuildingNodeGroupComparer.
        /// </summary>
        protected IEnumerable<BuildingNode> GetNeighboringNodes(BuildingModel building)
        {
            return building
                .GetNeighboringPositions()
                .Select(x => m_buildingsMap.Get(x))
                .Where(x => x != null)
                .Distinct(Core.BuildingNodeGroupComparer.Default);
        }

        /// <summary>
        /// Relies on the group ids that Add and Remove maintain. If the start touches groups {5, 7}
        /// and the end touches {7}, the sets overlap and the result is true. A building with no
        /// neighbouring nodes gives false.
        /// </summary>
        public bool IsConnected(BuildingModel startBuilding, BuildingModel endBuilding)
        {
            var startNode = new HashSet<int>(GetNeighboringNodes(startBuilding).Select(x => x.group));
            var endNode = new HashSet<int>(GetNeighboringNodes(endBuilding).Select(x => x.group));
            return startNode.Overlaps(endNode);
        }

        public bool TryGetPath(BuildingModel startBuilding, BuildingModel endBuilding, out List<BuildingModel> path)
        {
            path = GetPathFromExternals(startBuilding, endBuilding);
            return path != null;
        }

        /// <summary>
        /// One step of a search path, linked back toward the start through previous.
        /// </summary>
        private class PathEntry
        {
            public BuildingNode node;
            public PathEntry previous;

            public PathEntry(BuildingNode node, PathEntry previous = null)
            {
                this.node = node;
                this.previous = previous;
            }
        }
    }
}
