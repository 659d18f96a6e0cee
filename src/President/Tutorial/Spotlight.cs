/*
 * Draws one spotlight hole, either a circle sprite or a sliced quad depending on the instruction's
 * shape. It rereads the instruction's position and size in every LateUpdate, so it follows a
 * target that moves. Move wraps the current and the new instruction in an animated instruction and
 * sets that up in place of the current one.
 */
using UnityEngine;

using President.Grid;
using President.Models;


using President.Tutorial.Defs;


namespace President.Tutorial {
	public class Spotlight : MonoBehaviour
    {
		[SerializeField] private tk2dBaseSprite m_spriteCircle;
		[SerializeField] private tk2dSlicedSprite m_spriteQuad;

        SpotlightInstruction    m_inst;
        bool m_isCircle;

		public void Setup(SpotlightInstruction inst)
        {
            m_inst = inst;
            m_isCircle = inst.shape == SpotlightShapeType.CIRCLE;

            m_spriteCircle.gameObject.SetActiveWeak( m_isCircle );
			m_spriteQuad.gameObject.SetActiveWeak( !m_isCircle );

			Refresh();
        }

        public void Move(SpotlightInstruction inst, float duration)
        {
			// Setup must have run first, since the current m_inst is the animation's starting
			// point.
			Setup(new SpotlightAnimateInstruction(m_inst, inst, duration));
        }

		void LateUpdate()
        {
			Refresh();
        }

        void Refresh()
        {
			if (m_inst == null)
				return;

			transform.position = m_inst.position;
			Vector2 size = m_inst.size;

			if (m_inst is SpotlightOnStoreItem)
			{
				// Replays the store-focus animation on every refresh while the instruction targets
				// a store item.
				GetComponent<Animator>().Play("FocusOnStore");
			}

            if (m_isCircle) {
                tk2dSpriteDefinition    def;
                Vector3                 untrimmedSize;

				def = m_spriteCircle.Collection.spriteDefinitions[ m_spriteCircle.spriteId ];
				untrimmedSize = def.GetUntrimmedBounds().size;
				// Scales the circle so its untrimmed sprite bounds match the wanted size; a
				// 64-unit sprite with a size of 128 gets a scale of 2.
				m_spriteCircle.scale = new Vector3(1f / untrimmedSize.x * size.x, 1f / untrimmedSize.y * size.y, 1f);
            }
            else {
			    m_spriteQuad.dimensions = size;
			}
		}
	}
}
