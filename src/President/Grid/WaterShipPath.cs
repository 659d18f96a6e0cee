/*
 * Represents one grid cell on a ship's route for the mob path interface. Its neighbours are the
 * four adjacent cells that GridFacade reports as placeable for animals. GetAngle turns the step
 * from a previous cell into one of four headings.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Grid {
    public class WaterShipPath : IMobPath {
        Vector3 m_grid;
        public WaterShipPath() { }
        public WaterShipPath(Vector2 pos) {
            // The Vector2 converts to a Vector3 with z set to zero.
            m_grid = pos;
        }

        protected bool IsRoad(Vector2 pos) {
            return SingletonBehaviour<GridFacade>.Instance.IsPlacableForAnimal(pos, true);
        }

        public void Initialize(Vector3 grid) {
            m_grid = grid;
        }

        public Vector3 GetPosition() {
            return GridFacade.GridToWorld(m_grid);
        }

        public float GetAngle(IMobPath pp) {
            WaterShipPath cp = pp as WaterShipPath;
            if (cp == null) { return 0f; }

            float dx = (m_grid.x - cp.m_grid.x);
            float dy = (m_grid.y - cp.m_grid.y);

            // The checks run in order, so a diagonal step with positive dx gives 0. For example,
            // at (3,5) after (2,4), dx = 1 returns 0 before dy is checked. The same cell falls
            // through to 270.
            if (dx > 0) {
                return 0f;
            }
            else if (dy > 0) {
                return 90f;
            } else if (dx < 0f) {
                return 180f;
            } else {
                return 270f;
            }
        }

        public IEnumerable<IMobPath> NearPath() {
            if (IsRoad(m_grid + Vector3.up)) {
                yield return new WaterShipPath(m_grid + Vector3.up);
            }
            if (IsRoad(m_grid - Vector3.up)) {
                yield return new WaterShipPath(m_grid - Vector3.up);
            }
            if (IsRoad(m_grid + Vector3.right)) {
                yield return new WaterShipPath(m_grid + Vector3.right);
            }
            if (IsRoad(m_grid - Vector3.right)) {
                yield return new WaterShipPath(m_grid - Vector3.right);
            }
        }

        public IEnumerable<IMobPath> GetAllPath(Vector3 grid) {
            yield return new WaterShipPath(m_grid);
        }

        public void SetOffset(Vector3 offset) { }


        public bool Equals(IMobPath p) {
            WaterShipPath pa = p as WaterShipPath;
            if (pa == null) { return false;  }
            // Uses Unity's Vector3 ==, which treats tiny float differences as equal.
            return m_grid == pa.m_grid;
        }
    }
}
