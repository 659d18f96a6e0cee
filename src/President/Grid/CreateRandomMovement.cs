/*
 * Static factories that build the movement a mob follows. The RandomMovement factories turn a
 * BuildingModel into a start IMobPath, created through T's parameterless constructor and
 * Initialize or taken from GetRoadPath. They pick a neighbour from NearPath, take the angle
 * between the two, and hand both to RandomMovement.Initialize with the layer vector as offset.
 * GetRoadPath is shared by StartNearRoadForHuman, ComeUpFromFarRoad and WaytoTargetBuilding. A
 * null return means no usable start was found or the movement's Initialize rejected its input.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using President.Models;

namespace President.Grid {

	public class CreateRandomMovement
	{
		/// <summary>
		/// Sets up T at the building's own position. The walker then starts at model.pos and heads
		/// for the first path next to it.
		/// </summary>
		public static RandomMovement StartBuilding<T>(BuildingModel model) where T : class, IMobPath, new()
		{
			var pos = model.pos;
			var lpos = model.GetLayer().ToVector();
			var movement = new RandomMovement();
			var buildingPath = new T();
			buildingPath.Initialize(lpos + (Vector3)pos);
			var p = buildingPath.NearPath().FirstOrDefault();
			if (p == null) {
				// Not found neighbor building is road.
				return null;
			}

			return movement.Initialize(pos, p, lpos, p.GetAngle(buildingPath)) ? movement : null;
		}
		public static RandomMovement StartNearWater<T>(BuildingModel model) where T : class, IMobPath, new()
		{
			// The first neighbouring cell with RIVER ground becomes the start. With no river cell,
			// FirstOrDefault yields the default value and the path is set up there.
			var ginfo = model.parent.groundInfo;
			var rect = model.GetArea();
			var pos = rect.GetNeighboringPositions().FirstOrDefault(pp => ginfo.GetAt(pp) == GroundType.RIVER);
			var path = new T();
			path.Initialize(pos);
			// As in StartBuilding, an empty NearPath is checked here before GetAngle is
			// called on the result.
			var nearPaths = path.NearPath().ToList();
			if (nearPaths.Count == 0) {
				return null;
			}
			var p = nearPaths.Choose();
			var angle = p.GetAngle(path);
			var lpos = model.GetLayer().ToVector();
			var movement = new RandomMovement();
			// Unlike StartBuilding, the walker starts on the path's own position plus the layer
			// vector, not on the building's position.
			return movement.Initialize(path.GetPosition() + lpos, p, lpos, angle) ? movement : null;
		}
		/// <summary>
		/// Starts from one of the building's neighbouring road buildings, chosen with Choose, and
		/// walks off toward one of its near paths.
		/// </summary>
		public static RandomMovement StartNearRoad<T>(BuildingModel model) where T : class, IMobPath, new()
		{
			var np = model.neighboringRoads.ToList();
			if (np.Count == 0) {
				return null;
			}
			var b = np.Choose();
			var bpath = new T();
			bpath.Initialize(b.pos);
			var p = bpath.NearPath().Choose();
			var angle = p.GetAngle(bpath);
			var lpos = model.GetLayer().ToVector();
			var movement = new RandomMovement();
			return movement.Initialize(bpath.GetPosition() + lpos, p, lpos, angle) ? movement : null;
		}
		/// <summary>
		/// Returns null when model or its neighborings are null or it has no neighbouring road.
		/// isRandom picks the road with Choose, otherwise the first road.
		/// </summary>
		public static IMobPath GetRoadPath(BuildingModel model, bool isRandom = true)
		{
			if (model == null || model.neighborings == null) {
				return null;
			}
			var np = model.neighboringRoads.ToList();
			if (np.Count == 0) {
				return null;
			}
			var start = isRandom ? np.Choose() : np.First();
			// Finds the cell around the road's area that belongs to model, meaning the spot where
			// road and building touch. A RoadWalkPath is set up there, and its first near path is
			// returned, which may be null.
			var pp = start.GetArea().GetNeighborings().FirstOrDefault(f => start.parent.GetAt(f) == model);
			var wpath = new RoadWalkPath();
			var lpos = model.GetLayer().ToVector();
			wpath.Initialize(pp.ToVector3() + lpos);
			var startPath = wpath.NearPath().FirstOrDefault();
			return startPath;
		}
		/// <summary>
		/// The z offset sinks the mob by half the building depth at 50 per cell, so shape.y = 2
		/// gives z = -50.
		/// </summary>
		public static StayMovement StayBuildingForHuman(BuildingModel model)
		{
			var rect = model.GetArea();
			var len = new Vector3(0, 0, -model.shape.y / 2.0f * 50);
            var lpos = GridLayer.BUILDING.ToVector() + len;
			if (!model.rotation) {
				// Unrotated buildings use the left edge at mid height. For example, y = 3 and maxY
				// = 5 give (3 + 5 - 1) / 2 = 3.5, with the BOTTOM walk point and angle 180.
				var pos = new Vector2(rect.x, (rect.y + rect.maxY - 1) / 2.0f);
				var wpath = new RoadWalkPath(pos, RoadWalkPath.WalkpathPoint.BOTTOM);
				return new StayMovement(wpath.GetPosition(), lpos, 180);
			} else {
				// Rotated buildings use the top edge at mid width, with the RIGHT walk point and
				// angle 90.
				var pos = new Vector2((rect.x + rect.maxX) / 2.0f, rect.maxY);
				var wpath = new RoadWalkPath(pos, RoadWalkPath.WalkpathPoint.RIGHT);
				return new StayMovement(wpath.GetPosition(), lpos, 90);
			}
		}

		public static StayMovement StayRoadForGarbage()
		{
			// Falls back to every building when none is a road.
			var roads = SingletonBehaviour<GridFacade>.Instance.buildings.Where(b => b.model.isRoad);
			if (roads.Count() == 0) {
				roads = SingletonBehaviour<GridFacade>.Instance.buildings;
			}
			// Random.Range with int arguments excludes the upper bound, so the index stays inside
			// the array.
			var building = roads.ToArray()[UnityEngine.Random.Range(0, roads.Count())];
			// Jitters up to half a cell in x and y, so garbage does not stack on one spot.
			var pos = building.pos + new Vector2(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f));
			var wpos = GridFacade.GridToWorld(new Vector3(pos.x, pos.y, 0));
			return new StayMovement(wpos, GridLayer.BUILDING.ToVector(), 0);
		}

		public static RandomMovement StartNearRoadForHuman(BuildingModel model)
		{
			var startPath = GetRoadPath(model);
			if (startPath == null) {
				return null;
			}
			var lpos = model.GetLayer().ToVector();

			var pos = startPath.GetPosition() + lpos;
			var np = startPath.NearPath().FirstOrDefault();
			if (np == null) {
				return null;
			}
			// The walker starts on the road path's position and moves toward np. np becomes the
			// current path, so the first arrival chooses from np's neighbours.
			var angle = np.GetAngle(startPath);
			startPath = np;
			var movement = new RandomMovement();
			return movement.Initialize(pos, startPath, lpos, angle) ? movement : null;
		}

		public static FreePointMovement StartFromRandomPointForAnimal()
		{
			var pos = SingletonBehaviour<GridFacade>.Instance.GetPlacablePositionForAnimal(false);
			var offset = GridLayer.BUILDING.ToVector();
			var movement = new FreePointMovement();
			movement.Initialize(pos, offset, inWater: false);
			return movement;
		}

		public static FreePointMovement StartFromRandomPointForFish()
		{
			var pos = SingletonBehaviour<GridFacade>.Instance.GetPlacablePositionForAnimal(true);
			var offset = GridLayer.BUILDING.ToVector();
			var movement = new FreePointMovement();
			movement.Initialize(pos, offset, inWater: true);
			return movement;
		}

		/// <summary>
		/// Builds a route of up to 4 random steps outward from the building's road path. Each step
		/// avoids only the path it just came from. The route is then reversed, so the mob appears
		/// at the far end and walks in to the road beside the building.
		/// </summary>
		public static PathMovement ComeUpFromFarRoad<T>(BuildingModel model, int index) where T : class, IMobPath, new()
		{
			var startPath = GetRoadPath(model);
			if (startPath == null) {
				return null;
			}

			var path = new List<IMobPath>();
			path.Add(startPath);
			IMobPath beforePath = null;
			int cnt = 0;
			while(cnt < 4) {
				var np = startPath.NearPath().Where(np2 => !np2.Equals(beforePath) ).ToList();
				if (!IEnumerableExtensions.Any(np) ) {
					break;
				}
				var cp = UnityUtils.Choose(np);
				path.Add(cp);
				beforePath = startPath;
				startPath = cp;
				cnt++;
			}
			// With 4 steps the list has 5 entries. When startPath has no near path the list has
			// only 1 entry, and PathMovement.Initialize(path, offset) returns false for it, giving
			// null.
			path.Reverse();
			var movement = new PathMovement();
			return movement.Initialize(path, Vector3.zero) ? movement : null;
		}

		public static ToTargetMovement WaytoTargetBuilding(BuildingModel start, BuildingModel target, Vector3 startPos, Vector3 offsetPos)
		{
			List<BuildingModel> brs;
			if (Session.current.buildings.roads.TryGetPath(start, target, out brs)) {
				// The route from TryGetPath is made to begin with start, compared by buildingId.
				if (brs[0].buildingId != start.buildingId) {
					brs.Insert(0, start);
				}
                List<IMobPath> paths = new List<IMobPath>(brs.Count);
                // Each building on the route is replaced by its road path. If any has none, the
                // whole movement is null.
                paths.AddRange(brs.Select(path => GetRoadPath(path)));
				if (paths.Any(p => p == null)) return null;
				var movement = new ToTargetMovement();
				return movement.Initialize(paths, startPos, offsetPos) ? movement : null;
			}

			return null;
		}

		/// <summary>
		/// Follows the first NearPath of HuntMobPath objects aimed at toPos until one has no
		/// neighbour.
		/// </summary>
		public static PathMovement FromToMovement(Vector2 fromPos, Vector2 toPos)
		{
			List<IMobPath> paths = new List<IMobPath>();

			var rp = new HuntMobPath(toPos, null);
			rp.Initialize(fromPos);
			paths.Add(rp);

			var p = rp.NearPath().FirstOrDefault();
			if (p != null) {
				paths.Add(p);
			} else {
				var destRoadPath = new HuntMobPath(toPos, null);
				// When fromPos has no neighbour, a point one cell to the right and rp again are
				// added. This gives three entries, a step out and back, which meets PathMovement's
				// minimum of two.
				destRoadPath.Initialize(fromPos + new Vector2(1, 0));
				paths.Add(destRoadPath);
				paths.Add(rp);
			}

			while (p != null) {
				p = p.NearPath().FirstOrDefault();
				if (p != null) {
					foreach (var x in paths) {
						// A path already in the list is replaced by a fresh HuntMobPath at toPos,
						// and the chain continues from that.
						if (x.Equals(p)) {
							p = new HuntMobPath(toPos, null);
							p.Initialize(toPos);
							break;
						}
					}
					paths.Add(p);
				}
			}

			var offsetPos = GridLayer.BUILDING.ToVector();
			var movement = new PathMovement();
			return movement.Initialize(paths, offsetPos) ? movement : null;
		} 

		public static PathMovement LeaveRoadMovement(RoadWalkPath path, Vector3 pos, float angle)
		{
			var leavePath = path.GetLeavePath();
			if (leavePath == null) {
				return null;
			}
			var phase = new List<IMobPath>() {path, leavePath};
			var offsetPos = GridLayer.BUILDING.ToVector();
			var movement = new PathMovement();
			// This overload does not call MoveNext, so the first segment runs from pos to path's
			// position at the given angle, then on to leavePath.
			return movement.Initialize(phase, pos, angle, offsetPos) ? movement : null;
		}
	}
}
