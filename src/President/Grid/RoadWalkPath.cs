/*
 * Tracks a mob walking on road tiles, where each grid cell is split into a 3x3 lattice of
 * WalkpathPoint stops and a position is the pair of cell and stop. Stops are numbered row by row,
 * so a step inside a cell adds a fixed delta to the index, and a step off an edge wraps to the
 * opposite edge of the neighbouring cell. NearPath keeps the directions that pass
 * CheckNextPointIsWalkable, which consults GridFacade.IsRoad for the neighbouring cell.
 * GetLeavePath reuses the same checks to find a way out onto a non-road cell.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace President.Grid
{
    public class RoadWalkPath : IMobPath
    {
        /// <summary>
        /// Index deltas for leaving the cell, where the stop wraps to the opposite edge of the next
        /// cell: TOP (1) + 6 = BOTTOM (7), and LEFT (3) + 2 = RIGHT (5).
        /// </summary>
        private static readonly int TOP_TO_BOTTOM = 6;
        private static readonly int LEFT_TO_RIGHT = 2;
        private static readonly int RIGHT_TO_LEFT = -2;
        private static readonly int BOTTOM_TO_TOP = -6;

        /// <summary>
        /// Index deltas for a step inside the cell: one row (3) or one column (1) of the row-major
        /// lattice.
        /// </summary>
        private static readonly int MOVE_UP = -3;
        private static readonly int MOVE_LEFT = -1;
        private static readonly int MOVE_RIGHT = 1;
        private static readonly int MOVE_DOWN = 3;

        /// <summary>
        /// パス上のポイント
        /// </summary>
        public enum WalkpathPoint : int
        {
            /// <summary>
            /// Row-major order is required, with index = row * 3 + column; the delta constants and
            /// the WalkpathOffset indexing in GetPosition both rely on it.
            /// </summary>
            TOPLEFT,
            TOP,
            TOPRIGHT,
            LEFT,
            CENTER,
            RIGHT,
            BOTTOMLEFT,
            BOTTOM,
            BOTTOMRIGHT,
        }

        private enum WalkDirection: int
        {
            UP, 
            LEFT,
            RIGHT,
            DOWN,
        }

        private Vector3 m_g;

        private WalkpathPoint m_p;

        /// <summary>
        /// Extra world offset set through SetOffset; it moves the drawn position but is ignored by
        /// Equals.
        /// </summary>
        private Vector3 m_offset;

        /// <summary>
        /// パス間の座標差分
        /// </summary>
        private Vector3[] WalkpathOffset = new Vector3[]
        {
            new Vector3(  0f,  20f,  0f), // TOPLEFT
            new Vector3( 20f,  10f,-25f), // TOP
            new Vector3( 40f,   0f,-50f), // TOPRIGHT
            new Vector3(-20f,  10f,-25f), // LEFT
            new Vector3(  0f,   0f,-50f), // CENTER
            new Vector3( 20f, -10f,-75f), // RIGHT
            new Vector3(-40f,   0f,-50f), // BOTTOMLEFT
            new Vector3(-20f, -10f,-75f), // BOTTOM
            new Vector3(  0f, -20f,-90f), // BOTTOMRIGHT
        };

        public RoadWalkPath()
        {
        }

        public RoadWalkPath(Vector3 g, RoadWalkPath.WalkpathPoint p)
        {
            this.m_g = g;
            this.m_p = p;
        }

        public void Initialize(Vector3 grid)
        {
            this.m_g = grid;
            this.m_p = WalkpathPoint.CENTER;
        }

        public Vector3 GetGrid()
        {
            return m_g;
        }

        public bool Equals(IMobPath p)
        {
            RoadWalkPath other = p as RoadWalkPath;
            if (other == null) {
                return false;
            }

            return (m_g == other.m_g) && (m_p == other.m_p);
        }

        public Vector3 GetPosition()
        {
            return  GridFacade.GridToWorld(m_g) + WalkpathOffset[(int)(m_p)] + m_offset + new Vector3(0f, 0f, -1f);
        }

        public void SetOffset(UnityEngine.Vector3 offset)
        {
            m_offset = offset;
        }

        public IEnumerable<IMobPath> GetAllPath(Vector3 grid)
        {
            // Lists only the four edge-midpoint stops of a cell; corners and CENTER are not
            // offered.
            yield return new RoadWalkPath(grid, RoadWalkPath.WalkpathPoint.TOP);

            yield return new RoadWalkPath(grid, RoadWalkPath.WalkpathPoint.LEFT);

            yield return new RoadWalkPath(grid, RoadWalkPath.WalkpathPoint.RIGHT);

            yield return new RoadWalkPath(grid, RoadWalkPath.WalkpathPoint.BOTTOM);
        }

        public IEnumerable<IMobPath> NearPath()
        {
            // Crossing moves carry the wrapped stop into the neighbour cell, while other moves
            // keep m_g. Example: at TOPRIGHT (2) of cell (4,7), UP crosses to cell (5,7) at stop 2
            // + 6 = BOTTOMRIGHT (8), and RIGHT crosses to (4,8) at 2 - 2 = TOPLEFT (0).
            foreach (WalkDirection dir in MovableDirections()) {

                if (CheckNextPositionIsOtherGrid(dir))
                {
                    Vector3 nextPointGrid = GetNextPointGrid(dir);
                    yield return new RoadWalkPath(nextPointGrid, GetNextWalkpathPoint(dir));
                }
                else
                {
                    yield return new RoadWalkPath(m_g, GetNextWalkpathPoint(dir));
                }
            }
        }

        /// <summary>
        /// 移動できない方向にある道以外のグリッドへ出る Path を返す。
        /// 出口が無い場合は null を返す。
        /// </summary>
        /// <returns></returns>
        public IMobPath GetLeavePath()
        {
            // Materialised once so that Contains below does not re-run the road checks for every
            // direction tested.
            List<WalkDirection> movableDirections = MovableDirections().ToList();

            // Directions are tried in the order UP, LEFT, RIGHT, DOWN, and the first blocked
            // direction whose target cell is not a road wins. For a move that stays inside the
            // cell, GetNextPointGrid returns m_g itself, so that case depends on whether the
            // current cell is a road.
            foreach (var dir in Enum.GetValues(typeof(WalkDirection)).OfType<WalkDirection>())
            {
                // 動かせる方向を除外
                if (movableDirections.Contains(dir)) continue;

                // 動かせない方向から、Road ではないグリッドを求める
                Vector3 nextGrid = GetNextPointGrid(dir);

                if (SingletonBehaviour<GridFacade>.Instance.IsRoad((int)nextGrid.x, (int)nextGrid.y)) continue;

                // 出口が見つかった
                return new RoadWalkPath(nextGrid, GetNextWalkpathPoint(dir));
            }
            
            // 出口が見つからない
            return null;
        }

        public float GetAngle(IMobPath p)
        {
            Vector3 me = GetPosition();
            Vector3 target = p.GetPosition();

            // The reference direction is the unit vector at 225 degrees, about (-0.707, -0.707).
            const float cos225 = -1.414f / 2f;
            var reference = new UnityEngine.Vector2(cos225, cos225);

            var offset = target - me;
            // The vertical offset is doubled before normalising, so a world offset of (-1, -0.5)
            // is treated as lying exactly along the reference.
            var direction = new Vector2(offset.x, offset.y * 2f);
            direction.Normalize();

            float ret = UnityEngine.Vector2.Angle(reference, direction);

            // Vector2.Angle is unsigned (0..180). A positive cross z means the direction lies
            // counter-clockwise of the reference and is folded to 360 minus the angle, giving a
            // clockwise angle in [0, 360). Example: offset (1, 0) gives 135 with cross z about
            // 0.707, so the result is 225.
            if (Vector3.Cross(reference, direction).z > 0) {
                ret = 360f - ret;
            }
            
            return ret;
        }

        private Vector3 GetNextPointGrid(WalkDirection dir)
        {
            // 同じグリッド内の移動の場合は現在のグリッドを返す
            if (!CheckNextPositionIsOtherGrid(dir)) {
                return this.m_g;
            }

            int tx = (int)this.m_g.x;
            int ty = (int)this.m_g.y;

            this.GetNextGrid(dir, ref tx, ref ty);

            return new Vector3((float)tx, (float)ty);
        }

        private IEnumerable<WalkDirection> MovableDirections()
        {
            // Yields directions in the order UP, LEFT, RIGHT, DOWN, keeping only those that
            // CheckNextPointIsWalkable allows.
            foreach (WalkDirection dir in FindNeighborRoadDirection())
            {
                if (CheckNextPointIsWalkable(dir))
                    yield return dir;
            }
        }

        private IEnumerable<WalkDirection> FindNeighborRoadDirection()
        {
            foreach (WalkDirection dir in Enum.GetValues(typeof(WalkDirection)))
            {
                yield return dir;
            }
        }

        
        private bool CheckNextPointIsWalkable(WalkDirection dir)
        {
            // Leaving the cell is allowed only from a corner stop, since IsMiddle is false only
            // for corners, and only onto a road cell; a step inside the cell is decided by the
            // target stop.
            if (CheckNextPositionIsOtherGrid(dir)) 
            {
                return this.CheckNextGridIsRoad(dir) && !this.IsMiddle(this.m_p);
            }
            else
            {
                WalkpathPoint next = this.GetNextWalkpathPoint(dir);
                return this.IsMovableMiddlePoint(next);
            }
        }

        private bool IsMovableMiddlePoint(WalkpathPoint point)
        {
            // An edge midpoint is reachable only when the cell beyond that edge is not a road;
            // CENTER is never a valid target, and corners always are.
            switch (point)
            {
                case WalkpathPoint.TOP:    return !this.CheckNextGridIsRoad(WalkDirection.UP);
                case WalkpathPoint.LEFT:   return !this.CheckNextGridIsRoad(WalkDirection.LEFT);
                case WalkpathPoint.RIGHT:  return !this.CheckNextGridIsRoad(WalkDirection.RIGHT);
                case WalkpathPoint.BOTTOM: return !this.CheckNextGridIsRoad(WalkDirection.DOWN);
                case WalkpathPoint.CENTER: return false;
                default:                return true;
            }
        }

        private bool CheckNextGridIsRoad(WalkDirection dir)
        {
            int x = (int)this.m_g.x;
            int y = (int)this.m_g.y;

            this.GetNextGrid(dir, ref x, ref y);

            return SingletonBehaviour<GridFacade>.Instance.IsRoad(x, y);
        }

        /// <summary>
        /// Overwrites the incoming x and y with the current cell, so callers' starting values are
        /// ignored. Directions map onto axes as UP = x + 1, DOWN = x - 1, LEFT = y - 1, RIGHT = y +
        /// 1.
        /// </summary>
        private void GetNextGrid(WalkDirection dir, ref int x, ref int y)
        {
            x = (int)this.m_g.x;
            y = (int)this.m_g.y;

            switch (dir)
            {
                case WalkDirection.UP:    x += 1; break;
                case WalkDirection.LEFT:  y -= 1; break;
                case WalkDirection.RIGHT: y += 1; break;
                case WalkDirection.DOWN:  x -= 1; break;
            }
        }

        private WalkpathPoint GetNextWalkpathPoint(WalkDirection dir)
        {
            switch (dir)
            {
                // Edge stops wrap into the next cell and others step inside it: from CENTER (4),
                // UP gives 4 - 3 = TOP (1), and from TOP (1), UP gives 1 + 6 = BOTTOM (7).
                case WalkDirection.UP:    return (WalkpathPoint)((int)this.m_p + (this.IsTop(this.m_p) ? TOP_TO_BOTTOM : MOVE_UP));
                case WalkDirection.LEFT:  return (WalkpathPoint)((int)this.m_p + (this.IsLeft(this.m_p) ? LEFT_TO_RIGHT : MOVE_LEFT));
                case WalkDirection.RIGHT: return (WalkpathPoint)((int)this.m_p + (this.IsRight(this.m_p) ? RIGHT_TO_LEFT : MOVE_RIGHT));
                case WalkDirection.DOWN:  return (WalkpathPoint)((int)this.m_p + (this.IsBottom(this.m_p) ? BOTTOM_TO_TOP : MOVE_DOWN));
                default:               return this.m_p;
            }
        }

        /// <summary>
        /// A move leaves the cell exactly when the stop already lies on that edge of the lattice.
        /// </summary>
        private bool CheckNextPositionIsOtherGrid(WalkDirection dir)
        {
            switch (dir)
            {
                case WalkDirection.UP:    return this.IsTop(this.m_p);
                case WalkDirection.LEFT:  return this.IsLeft(this.m_p);
                case WalkDirection.RIGHT: return this.IsRight(this.m_p);
                case WalkDirection.DOWN:  return this.IsBottom(this.m_p);
                default:               return false;
            }
        }

        private bool IsTop(WalkpathPoint p)
        {
            return p == WalkpathPoint.TOPLEFT || p == WalkpathPoint.TOP || p == WalkpathPoint.TOPRIGHT;
        }

        private bool IsLeft(WalkpathPoint p)
        {
            return p == WalkpathPoint.TOPLEFT || p == WalkpathPoint.LEFT || p == WalkpathPoint.BOTTOMLEFT;
        }

        private bool IsRight(WalkpathPoint p)
        {
            return p == WalkpathPoint.TOPRIGHT || p == WalkpathPoint.RIGHT || p == WalkpathPoint.BOTTOMRIGHT;
        }

        private bool IsBottom(WalkpathPoint p)
        {
            return p == WalkpathPoint.BOTTOMLEFT || p == WalkpathPoint.BOTTOM || p == WalkpathPoint.BOTTOMRIGHT;
        }

        /// <summary>
        /// True for CENTER and the four edge midpoints, and false only for the four corners.
        /// </summary>
        private bool IsMiddle(WalkpathPoint p)
        {
            return p == WalkpathPoint.TOP || p == WalkpathPoint.LEFT || p == WalkpathPoint.CENTER || p == WalkpathPoint.RIGHT || p == WalkpathPoint.BOTTOM;
        }
    }
}
