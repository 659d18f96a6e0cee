/*
 * Wraps a Path over grid points. A caller sets the distance travelled and gets back the world
 * position plus a fixed offset, a facing angle, and whether the end of the path has been reached.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Attackers;
using President.Models;

namespace President.Grid
{
    public class AttackerMovement
    {
        private readonly BuildingModel m_targetBuilding;
        private Vector3 m_offset;
        private readonly float m_lastOffset;
        private float m_current; // 現在どこまで進んだか．セット時にもってる．
        private float m_length;
        private int m_currentPathNum;
        private Path m_path;

        public AttackerMovement(Vector3 offset, bool isHuman, List<Vector2> path)
        {
            m_offset = offset;
            m_lastOffset = isHuman ? 0.3f : 0f;
            m_currentPathNum = 0;
            m_path = new Path(path);
            m_length = m_path.length;
        }

        private Vector3 gridPosition
        {
            get
            {
                return m_path.GetByDistance(m_current);
            }
        }

        /// <summary>
        /// True once the set distance reaches the path length; distances past the end clamp to the
        /// last point.
        /// </summary>
        public bool isFinished
        {
            get
            {
                return m_current >= m_length;
            }
        }


        public void SetPosition(float value, out Vector3 position, out float angle)
        {
            m_current = value;
            position = GridFacade.GridToWorld(gridPosition) + m_offset;
            // Facing comes from the path direction sampled half a unit around the current
            // distance, converted to degrees by atan2.
            var moveDiff = m_path.GetDiffByDistance(m_current, 0.5f);
            angle = Mathf.Atan2(moveDiff.y, moveDiff.x) * Mathf.Rad2Deg;
        }

        public Vector3 GetCurrentGrid()
        {
            return gridPosition;
        }

    }
}
