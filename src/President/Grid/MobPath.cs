/*
 * Three grid path types for moving units step by step, each turning a grid cell into a world
 * position, listing neighbouring steps and giving a facing angle toward another step. HuntMobPath
 * steps greedily toward a fixed goal cell, scoring its four neighbours by whether they close the
 * distance and whether they land on road or bridge. RailPath moves only onto neighbouring rail
 * tiles. RoadDrivePath drives around four corner points inside each road tile, crossing into a
 * neighbouring road tile when one exists and otherwise turning to the next corner of the same
 * tile.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;

namespace President.Grid
{
    public class HuntMobPath : IMobPath
    {
        private Vector3 m_current;
        private Vector3 m_goal;
        /// <summary>
        /// Holds the step whose CreateNext made this one; the first step has null.
        /// </summary>
        private HuntMobPath m_prev;
        /// <summary>
        /// Starts at zero and is set only by the neighbour builders, so it ranks a step among its
        /// siblings rather than along a whole route.
        /// </summary>
        private int m_score;
        public HuntMobPath(Vector3 goalGrid, HuntMobPath prev = null) {
            m_goal = goalGrid;
            m_prev = prev;
        }
        /// <summary>
        /// These four tiles surround the current cell at offsets (0,0), (-1,+1), (0,+1) and (-1,0);
        /// each move below is refused when the two tiles on its side belong to one building.
        /// </summary>
        BuildingModel upperBuilding {
            get { return Session.current.buildings.GetAt((int)m_current.x, (int)m_current.y); }
        }
        BuildingModel lowerBuilding {
            get { return Session.current.buildings.GetAt((int)m_current.x-1, (int)m_current.y+1); }
        }
        BuildingModel rightBuilding {
            get { return Session.current.buildings.GetAt((int)m_current.x, (int)m_current.y+1); }
        }
        BuildingModel leftBuilding {
            get { return Session.current.buildings.GetAt((int)m_current.x-1, (int)m_current.y); }
        }
        public void Initialize(Vector3 grid) {
            m_current = grid;
        }
        public Vector3 GetPosition() {
            // The fixed offset is added to every hunt position.
            return GridFacade.GridToWorld(m_current) + new Vector3(0, -23, -90);
        }

        public float GetAngle(IMobPath p) {
            Vector3 me = GetPosition();
            Vector3 target = p.GetPosition();
            Vector2 reference = new Vector2(-Mathf.Sqrt(0.5f), -Mathf.Sqrt(0.5f));
            Vector3 offset = target - me;
            // Doubling y makes vertical distance count twice before the angle is measured against
            // the unit reference that points toward negative x and negative y.
            Vector2 direction = new Vector2(offset.x, offset.y * 2);
            direction.Normalize();
            float angle = Vector2.Angle(reference, direction);
            // Vector2.Angle only gives 0..180, so the sign of the cross product's z picks the side
            // and widens the range to 0..360. Example: offset = (1, 0) gives an angle of 135 and a
            // positive z, so 225.
            if(Vector3.Cross(reference, direction).z > 0) angle = 360 - angle;
            return angle;
        }
        public IEnumerable<IMobPath> NearPath() {
            List<HuntMobPath> valid = new System.Collections.Generic.List<HuntMobPath>();
            valid.Add(UpperRightPath());
            valid.Add(LowerLeftPath());
            valid.Add(LowerRightPath());
            valid.Add(UpperLeft());
            valid.RemoveAll(x => x == null);
            // Sorts best score first because b - a is positive when b scores higher. Example: goal
            // (5,3), current (2,3) gives +5 to the +x step, -5 to the -x step and 0 to both y
            // steps. List.Sort is not stable, so tied steps come out in no fixed order.
            valid.Sort((a, b) => b.m_score - a.m_score);
            foreach(var p in valid) yield return p;
        }
        HuntMobPath UpperRightPath() {
            if(upperBuilding != null && rightBuilding != null && upperBuilding.Equals(rightBuilding)) return null;
            HuntMobPath p = CreateNext(m_current + new Vector3(1, 0, 0));
            // Gives +5 when the goal lies further along +x; otherwise -5 when the row already
            // matches, which also penalises this step when standing on the goal.
            float dist = m_goal.x - m_current.x;
            if(dist > 0) p.m_score += 5;
            else if(m_goal.y == m_current.y) p.m_score -= 5;
            // The +1 bonus looks at the destination tile (x+1, y), the same rule every builder
            // uses for its own target.
            BuildingModel b = Session.current.buildings.GetAt((int)m_current.x + 1, (int)m_current.y);
            if(b != null) {
                if(b.IsRoad() || b.IsBridge()) ++p.m_score;
            }

            return p;
        }
        HuntMobPath LowerLeftPath() {
            // Mirrors UpperRightPath for -x, with the bonus read from leftBuilding, which is the
            // destination tile (x-1, y).
            if(lowerBuilding != null && leftBuilding != null && lowerBuilding.Equals(leftBuilding)) return null;
            HuntMobPath p = CreateNext(m_current + new Vector3(-1, 0, 0));
            float dist = m_goal.x - m_current.x;
            if(dist < 0) p.m_score += 5;
            else if(m_goal.y == m_current.y) p.m_score -= 5;
            BuildingModel b = leftBuilding;
            if(b != null) {
                if(b.IsRoad() || b.IsBridge()) ++p.m_score;
            }

            return p;
        }
        HuntMobPath LowerRightPath() {
            // Same scheme along +y: the goal's y decides the +5, a matching x decides the -5, and
            // rightBuilding at (x, y+1) is the destination.
            if(lowerBuilding != null && rightBuilding != null && lowerBuilding.Equals(rightBuilding)) return null;
            HuntMobPath p = CreateNext(m_current + new Vector3(0, 1, 0));
            float dist = m_goal.y - m_current.y;
            if(dist > 0) p.m_score += 5;
            else if(m_goal.x == m_current.x) p.m_score -= 5;
            BuildingModel b = rightBuilding;
            if(b != null) {
                if(b.IsRoad() || b.IsBridge()) ++p.m_score;
            }

            return p;
        }
        HuntMobPath UpperLeft() {
            if(upperBuilding != null && leftBuilding != null && upperBuilding.Equals(leftBuilding)) return null;
            // Same scheme along -y, reading the destination tile (x, y-1) for the road bonus.
            HuntMobPath p = CreateNext(m_current + new Vector3(0, -1, 0));
            float dist = m_goal.y - m_current.y;
            if(dist < 0) p.m_score += 5;
            else if(m_goal.x == m_current.x) p.m_score -= 5;
            BuildingModel b = Session.current.buildings.GetAt((int)m_current.x, (int)m_current.y-1);
            if(b != null) {
                if(b.IsRoad() || b.IsBridge()) ++p.m_score;
            }

            return p;
        }
        HuntMobPath CreateNext(Vector3 next) {
            // Each new step copies the goal and points back to this step; its score starts at zero
            // and the caller adds to it.
            HuntMobPath path = new HuntMobPath(m_goal, prev: this);
            path.Initialize(next);
            return path;
        }
        public IEnumerable<IMobPath> GetAllPath(Vector3 grid) {
            yield break;
        }
        public void SetOffset(Vector3 offset) {}

        /// <summary>
        /// Only the cell is compared, so steps with different scores or parents count as equal.
        /// </summary>
        public bool Equals(IMobPath p) {
            HuntMobPath hp = p as HuntMobPath;
            if(hp == null) return false;
            return m_current == hp.m_current;
        }
    }

    public class RailPath : IMobPath
    {
        private Vector3 m_g;
        public RailPath() {
        }

        public RailPath(Vector3 pos) {
            m_g = pos;
        }

        public void Initialize(Vector3 grid) {
            m_g = grid;
        }

        public Vector3 GetPosition() {
            return GridFacade.GridToWorld(m_g) + new Vector3(0, 0, -50);
        }

        public void SetOffset(Vector3 offset) { }

        public float GetAngle(IMobPath pp) {
            // The angle comes from the sign of this cell minus the other, tested x first: x>0
            // gives 0, then y>0 gives 90, x<0 gives 180. Equal cells, or a step that is not a
            // RailPath, fall through to 270.
            RailPath p = pp as RailPath;
            if(p != null) {
                float x = m_g.x - p.m_g.x;
                float y = m_g.y - p.m_g.y;

                if(x > 0)
                    return 0.0f;
                else if(y > 0)
                    return 90.0f;
                else if(x < 0)
                    return 180.0f;
            }

            return 270.0f;
        }

        public IEnumerable<IMobPath> GetAllPath(Vector3 grid) {
            yield return new RailPath(grid);
        }

        public IEnumerable<IMobPath> NearPath() {
            // Assigning to Vector2 drops z, so only the four orthogonal neighbours in x and y are
            // looked up.
            Vector2 grid = m_g;
            var buildings = SingletonBehaviour<GridFacade>.Instance.currentUser.buildings;
            var points = new[] { new Vector2(grid.x-1, grid.y), new Vector2(grid.x+1, grid.y),
                new Vector2(grid.x, grid.y+1), new Vector2(grid.x,grid.y-1)
            };
            // Only tiles whose definition marks them as rail become steps, at the position
            // reported by the tile.
            return buildings.Map(points)
                    .Where(x => x.def.isRail)
                    .Select(x => new RailPath(x.pos))
                    .Cast<IMobPath>();
        }

        public bool Equals(IMobPath gp) {
            RailPath p = gp as RailPath;
            if(p == null) return false;
            return m_g == p.m_g;
        }
    }

    public class RoadDrivePath : IMobPath
    {
        private Vector3 m_g;
        private RoadwayPoint m_p;
        public enum RoadwayPoint
        {
            TOPLEFT,
            TOPRIGHT,
            BOTTOMLEFT,
            BOTTOMRIGHT
        }

        /// <summary>
        /// Indexed by the enum value, so the order of these four offsets must match TOPLEFT,
        /// TOPRIGHT, BOTTOMLEFT, BOTTOMRIGHT.
        /// </summary>
        private Vector3[] RoadwayOffset = { 
            new Vector3(0, +6, -25), new Vector3(10.39f, -1.42f, -50),
            new Vector3(-12.19f, -1.0f, -50), new Vector3(0, -8, -75)  };

        public RoadDrivePath() { }

        public RoadDrivePath(Vector3 g, RoadwayPoint p) {
            m_g = g;
            m_p = p;
        }

        /// <summary>
        /// Initialising always puts the driver on the TOPLEFT corner.
        /// </summary>
        public void Initialize(Vector3 g) {
            m_g = g;
            m_p = RoadwayPoint.TOPLEFT;
        }

        public bool Equals(IMobPath gp) {
            RoadDrivePath p = gp as RoadDrivePath;
            if(p == null) return false;
            // Two road steps are equal only when both tile and corner match.
            return m_g == p.m_g && m_p == p.m_p;
        }

        public Vector3 GetPosition() {
            return GridFacade.GridToWorld(m_g) + RoadwayOffset[(int)m_p];
        }

        public void SetOffset(Vector3 offset) { }

        public IEnumerable<IMobPath> GetAllPath(Vector3 grid) {
            // Yields all four corners of the cell in enum order, built through the overridable
            // Create.
            foreach(RoadwayPoint point in System.Enum.GetValues(typeof(RoadwayPoint)))
                yield return Create(grid, point);
        }

        /// <summary>
        /// Each corner yields exactly one successor. With no road neighbours the corners loop
        /// TOPLEFT, BOTTOMLEFT, BOTTOMRIGHT, TOPRIGHT and back, so a driver on an isolated tile
        /// circles it. With a road neighbour the driver enters it: TOPLEFT to (x,y-1) TOPRIGHT,
        /// TOPRIGHT to (x+1,y) BOTTOMRIGHT, BOTTOMRIGHT to (x,y+1) BOTTOMLEFT, and BOTTOMLEFT to
        /// (x-1,y) TOPLEFT.
        /// </summary>
        public IEnumerable<IMobPath> NearPath() {
            int x = (int)m_g.x;
            int y = (int)m_g.y;
            if(m_p == RoadwayPoint.TOPLEFT) {
                if(IsRoad(x, y-1)) yield return Create(new Vector3(x, y-1), RoadwayPoint.TOPRIGHT);
                else yield return Create(m_g, RoadwayPoint.BOTTOMLEFT);
            } else if(m_p == RoadwayPoint.TOPRIGHT) {
                if(IsRoad(x+1, y)) yield return Create(new Vector3(x+1, y), RoadwayPoint.BOTTOMRIGHT);
                else yield return Create(m_g, RoadwayPoint.TOPLEFT);
            } else if(m_p == RoadwayPoint.BOTTOMRIGHT) {
                if(IsRoad(x, y+1)) yield return Create(new Vector3(x, y+1), RoadwayPoint.BOTTOMLEFT);
                else yield return Create(m_g, RoadwayPoint.TOPRIGHT);
            } else {
                if(IsRoad(x-1, y)) yield return Create(new Vector3(x-1, y), RoadwayPoint.TOPLEFT);
                else yield return Create(m_g, RoadwayPoint.BOTTOMRIGHT);
            }
        }

        /// <summary>
        /// Virtual so a subclass can change the road test or the step type that NearPath and
        /// GetAllPath produce.
        /// </summary>
        protected virtual bool IsRoad(int x, int y) {
            return SingletonBehaviour<GridFacade>.Instance.IsRoad(x, y);
        }

        protected virtual RoadDrivePath Create(Vector3 pos, RoadwayPoint point) {
            return new RoadDrivePath(pos, point);
        }


        public float GetAngle(IMobPath pp) {
            RoadDrivePath p = pp as RoadDrivePath;
            // Between different tiles the angle follows the same sign rule as RailPath, with x<0
            // tested before the final 270. Within one tile, or against a step of another type, the
            // angle depends only on this corner.
            if(p != null && p.m_g != m_g) {
                float x = m_g.x - p.m_g.x;
                float y = m_g.y - p.m_g.y;

                if(x > 0)
                    return 0.0f;
                else if(y > 0)
                    return 90.0f;
                else if(x < 0)
                    return 180.0f;
                else
                    return 270.0f;
            } else {
                if(m_p == RoadwayPoint.TOPLEFT) {
                    return 270.0f;
                } else if(m_p == RoadwayPoint.TOPRIGHT) {
                    return 0.0f;
                } else if(m_p == RoadwayPoint.BOTTOMRIGHT) {
                    return 90.0f;
                } else
                {
                    return 180.0f;
                }
            }
        }
    }
}
