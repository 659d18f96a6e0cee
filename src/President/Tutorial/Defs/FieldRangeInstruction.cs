using UnityEngine;
using President.Models;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Draws a coloured range of the given size on the grid at the given grid position.
    /// </summary>
    [SubClass(TutorialInstructionType.SET_FIELD_RANGE)]
    public class SetFieldRangeInstruction : TutorialInstruction
    {
        [SerializableField("x")]
        private float m_x;

        [SerializableField("y")]
        private float m_y;

        [SerializableField("width")]
        private float m_width;

        [SerializableField("height")]
        private float m_height;

        [SerializableField("color")]
        private ColorModel m_color;

        public override void Execute(TutorialController controller)
        {
            controller.GenerateFieldRange(new Vector2(m_x, m_y), m_color.color, new Vector2(m_width, m_height));
        }
    }

    /// <summary>
    /// Removes every range SET_FIELD_RANGE drew.
    /// </summary>
    [SubClass(TutorialInstructionType.CLEAR_FIELD_RANGE)]
    public class ClearFieldRangeInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            controller.ClearFieldRange();
        }
    }
}
