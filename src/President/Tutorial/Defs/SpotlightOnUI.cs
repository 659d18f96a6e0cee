/*
 * Spotlights a UI element found through a TransformMarker keyed by the name of the configured
 * SpotlightUIType value. When no marker is registered under that name, it returns invalidPosition.
 */
using UnityEngine;
using President.Models.Defs;
using President.Models;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_UI), Describe("スポットライト/UI")]
    public class SpotlightOnUI : SpotlightInstruction
    {
        [SerializableField("componentUi")]
        private SpotlightUIType m_componentType;

        public override Vector2 GetDefaultSize()
        {
            return new Vector2(130, 130);
        }

        public override Vector2 GetPosition()
        {
            // ToString on an enum gives the member name, so the marker must be registered under
            // exactly that name.
            if(TransformMarker.Retrieve(m_componentType.ToString()) != null)
            {
                return TransformMarker.Retrieve(m_componentType.ToString()).myTransform.position;
            }
            return invalidPosition;
        }
    }
}
