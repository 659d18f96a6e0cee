/*
 * Attack state. It records the current facing and turns the attacker toward its target grid
 * position over time. It also enables the prefab's particle system scaled by def.scale and starts
 * the attack motion. The particle's original size and speed are saved on enter and put back on
 * leave.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Attackers;

namespace President.Grid
{
    public class AttackerAttack : AttackerState
    {
        ParticleSystem m_particle;
        float m_particleStartSize;
        float m_particleStartSpeed;

        float m_initialAngle;
        float m_targetAngle;
        System.DateTime m_enterAt;
        /// <summary>
        /// Fields are cleared first, so values from an earlier attack never carry over when no
        /// particle system is found.
        /// </summary>
        protected override void EnterImpl()
        {
            base.EnterImpl();
            Session.current.SetDirty();
            m_particle = null;
            m_particleStartSize = 0.0f;
            m_particleStartSpeed = 0.0f;
            m_initialAngle = 0.0f;
            m_targetAngle = 0.0f;
            m_enterAt = default(System.DateTime);

            m_enterAt = TimeProvider.time;
            m_initialAngle = manager.rotation;
            var d = manager.targetGridPos - manager.model.gridPos;
            // Heading in degrees from atan2 of the offset to the target; for example, a target one
            // cell along +y gives 90.
            m_targetAngle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;

            if(manager.m_modelObject != null)
            {
                m_particle = UnityUtils.GetComponentInChildren<ParticleSystem>(manager.m_modelObject, true);
                if(m_particle != null)
                {
                    m_particle.gameObject.SetActive(true);
                    m_particleStartSize = m_particle.startSize;
                    m_particleStartSpeed = m_particle.startSpeed;

                    // Scaling changes the live particle values and is undone in LeaveImpl; without
                    // that restore, each new attack would multiply the size again.
                    m_particle.startSize *= manager.def.scale;
                    m_particle.startSpeed *= manager.def.scale;
                }
            }
            manager.Animate(manager.def.attackMotionName);
        }
        
        void Update()
        {
            if(manager.m_modelObject == null)
            {
                return;
            }
            var totalDiff = Mathf.DeltaAngle(m_initialAngle, m_targetAngle);
            var elapsed = (float)(TimeProvider.time-m_enterAt).TotalSeconds;
            // The turn takes the absolute shortest angle divided by 180, in seconds, so a 90
            // degree turn takes 0.5 s. LerpAngle clamps, so the angle then holds at the target.
            manager.rotation = Mathf.LerpAngle(m_initialAngle, m_targetAngle, elapsed / (Mathf.Abs(totalDiff) / 180.0f));
        }

        protected override void LeaveImpl()
        {
            if(m_particle != null)
            {
                m_particle.gameObject.SetActive(false);
                m_particle.startSize = m_particleStartSize;
                m_particle.startSpeed = m_particleStartSpeed;
            }
        }
    }
}
