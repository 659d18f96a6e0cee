/*
 * Moves the active spotlight toward another spotlight instruction, passing the configured target,
 * duration and slot straight to the controller's spotlight.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.SPOTLIGHT_MOVE), Describe("スポットライト/移動")]
    public class SpotlightMoveInstruction : TutorialInstruction
    {
        [SerializableField("duration")]
        private float m_duration;

        [SerializableField("slot"), Optional]
        private int m_slot;

        [SerializableField("next")]
        private SpotlightInstruction m_next;

        public override void Execute(TutorialController controller)
        {
            controller.spotlight.Move(m_next, m_duration, m_slot);
        }
    }
}
