/*
 * Blends between two spotlight instructions over time, so a spotlight slides and resizes from one
 * target to another after construction.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
    public class SpotlightAnimateInstruction : SpotlightInstruction
    {
        private SpotlightInstruction m_inst1;
        private SpotlightInstruction m_inst2;

        private float m_startAt;
        private float m_duration;

        public SpotlightAnimateInstruction()
        {
        }
        public SpotlightAnimateInstruction(SpotlightInstruction inst1, SpotlightInstruction inst2, float duration) { m_inst1 = inst1; m_inst2 = inst2; m_startAt = Time.time; m_duration = duration; }

        /// <summary>
        /// This is the fraction of the transition elapsed since construction, clamped to 0..1. For
        /// example, with duration 0.5 and 0.25 s elapsed it gives 0.5, and from 0.5 s on it stays
        /// at 1.
        /// </summary>
        private float value { get { return Mathf.Clamp01((Time.time - m_startAt) / m_duration); } }

        /// <summary>
        /// The shape switches to the second instruction's shape at once instead of blending.
        /// </summary>
        public override SpotlightShapeType shape { get { return m_inst2.shape; } }
        public override Vector2 size { get { return Vector2.Lerp(m_inst1.size, m_inst2.size, value); } }
        /// <summary>
        /// Both source positions are re-read on each access, so a moving target is followed during
        /// the blend.
        /// </summary>
        public override Vector3 position { get { return Vector3.Lerp(m_inst1.position, m_inst2.position, value); } }
    }
}
