using UnityEngine;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// A tutorial step that puts a spotlight hole over a target: Execute plots it in its slot, and
    /// the Spotlight reads shape, size and position every frame, so the hole follows the target.
    /// </summary>
    public abstract class SpotlightInstruction : TutorialInstruction
    {
        /// <summary>
        /// What GetPosition returns when the target cannot be found: far off screen, so no hole shows.
        /// </summary>
        protected static readonly Vector2 invalidPosition = new Vector2(-100000f, -100000f);

        [SerializableField("slot"), Optional]
        private int m_slot;

        public virtual SpotlightShapeType GetDefaultShape()
        {
            return SpotlightShapeType.CIRCLE;
        }

        public virtual Vector2 GetDefaultSize()
        {
            return new Vector2(100, 100);
        }

        public virtual Vector2 GetDefaultOffset()
        {
            return Vector2.zero;
        }

        public virtual Vector2 GetPosition()
        {
            return invalidPosition;
        }

        public virtual SpotlightShapeType shape { get { return GetDefaultShape(); } }
        public virtual Vector2 size { get { return GetDefaultSize(); } }
        public virtual Vector3 position { get { return GetPosition() + GetDefaultOffset(); } }

        public override void Execute(TutorialController controller)
        {
            controller.spotlight.Plot(this, m_slot);
        }
    }
}
