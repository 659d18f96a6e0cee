/*
 * Path-following state. It builds an AttackerMovement from the model's path, places the attacker
 * along it each frame, and reports arrival to the model once.
 */
using UnityEngine;
using President.Attackers;
using President.Models;
using System;

namespace President.Grid
{
    public class AttackerMove : AttackerState
    {
        private AttackerMovement m_movement;
        private bool m_finished;
        private float m_currentAngleY;

        protected override void EnterImpl()
        {
            m_movement = null;
            m_finished = false;
            m_currentAngleY = 0.0f;

            // With an empty path no movement is built, so Move reports finished on the first
            // update and arrival is reported at once.
            if(manager.model.path.Count > 0)
            {
                m_movement = new AttackerMovement(GridLayer.BUILDING.ToVector(), manager.def.isHuman, manager.model.path);
            }
            m_finished = false;
            manager.Animate("run");
            base.EnterImpl();
        }
        protected virtual void Update()
        {
            // m_finished makes ReachedToTargetBuilding run only once per entry, even though Move
            // keeps returning true.
            if(Move() && !m_finished)
            {
                manager.model.ReachedToTargetBuilding();
                Session.current.SetDirty();
                m_finished = true;
            }
        }

        protected bool Move()
        {
            if(m_movement == null)
            {
                return true;
            }
            if(!manager.m_modelObject)
            {
                return false;
            }
            Vector3 position;
            float angle;
            // Distance comes from the absolute time since model.lastPathAt rather than per-frame
            // sums; for example, speed 100 after 3 s gives 100/50*3 = 6 grid units along the path.
            float distance = (float)(((manager.levelDef.speed / 50.0f) * (TimeProvider.time - manager.model.lastPathAt).TotalSeconds));
            m_movement.SetPosition(distance, out position, out angle);
            transform.position = position;
            manager.rotation = angle;
            manager.currentGridPos = (Vector2)m_movement.GetCurrentGrid();
            return m_movement.isFinished;
        }

    }


}
