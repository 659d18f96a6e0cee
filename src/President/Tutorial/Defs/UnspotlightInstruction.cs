/*
 * Turns the spotlight off. When keepGrayOut is set it calls KeepGrayOutUnSpot; otherwise it calls
 * ClearAnimation.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.UNSPOTLIGHT), Describe("スポットライト/消す")]
    public class UnspotlightInstruction : TutorialInstruction
    {
        [SerializableField("keepGrayOut"), Optional]
        private bool m_keepGrayOut;

        public override void Execute(TutorialController controller)
        {
            if(m_keepGrayOut)
            {
                controller.spotlight.KeepGrayOutUnSpot();
            }
            else
            {
                controller.spotlight.ClearAnimation();
            }
        }
    }
}
