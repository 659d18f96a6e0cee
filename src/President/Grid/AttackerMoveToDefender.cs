/*
 * State for chasing another attacker one grid cell at a time. Each step picks the four-direction
 * neighbour of the current cell that lies closest to the target. Position and heading are then
 * interpolated across that cell from elapsed time and speed.
 */
using UnityEngine;
using President.Attackers;
using President.Models;

namespace President.Grid
{
    public class AttackerMoveToDefender : AttackerState
    {
        Vector2 m_targetGridPos;
        float m_lastRotateY;
        Vector2 m_lastGridPos;
        System.DateTime m_lastUpdateAt;

        protected override void EnterImpl()
        {
            m_targetGridPos = Vector2.zero;
            m_lastRotateY = 0.0f;
            m_lastGridPos = Vector2.zero;
            // The default timestamp makes the first update see a very large distance, so a step
            // toward the target is chosen at once.
            m_lastUpdateAt = default(System.DateTime);
            manager.Animate("run");
            base.EnterImpl();
        }

        protected virtual void Update()
        {
            Move();
        }

        protected void Move()
        {
            if(!manager.m_modelObject)
            {
                return;
            }
            // Fraction of one cell covered since the last step; for example, speed 50 over 0.5 s
            // gives 0.5.
            var currentDistance = (float)(((manager.levelDef.speed / 50.0f) * (TimeProvider.time - m_lastUpdateAt).TotalSeconds));
            if(currentDistance > 1f)
            {
                //ターゲットとして1マス以上移動した場合に再度探索を行い、次のパスを算出

                var target = manager.model.GetTargetAttacker(Session.current.attackers);
                // The timer is not reset here, so the search repeats every frame until a target
                // exists.
                if (target == null)
                    //対象が見つからない場合は現在位置で待機
                    return;

                var neighbors = manager.currentGridPos.ExpandFourDirections();
                m_targetGridPos = neighbors.MinOrDefault(x => Vector2.Distance(x, target.gridPos));
                m_lastUpdateAt = TimeProvider.time;
                m_lastGridPos = manager.currentGridPos;
                m_lastRotateY = manager.rotation;
                Session.current.SetDirty();
            }else{
                //移動処理
                var moveDiff = m_targetGridPos-m_lastGridPos;
                // In this branch currentDistance is at most 1, so it serves directly as the factor
                // across the cell. The heading uses four times that, clamped by Mathf.Lerp, so the
                // turn finishes within the first quarter cell.
                var position = Vector2.Lerp(m_lastGridPos, m_targetGridPos, currentDistance);
                manager.rotation = Mathf.Lerp(
                    m_lastRotateY,
                    Mathf.Atan2(moveDiff.y, moveDiff.x)*Mathf.Rad2Deg,
                    currentDistance * 4
                );
                transform.position = GridFacade.GridToWorld(position) + GridLayer.BUILDING.ToVector();
                manager.currentGridPos = position;
            }
        }

    }

}
