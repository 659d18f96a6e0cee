/*
 * Removes any spotlight, then plays the controller's gray-out animation, so the screen dims with
 * nothing highlighted.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_NOTHING), Describe("スポットライト/グレーアウト")]
    public class SpotlightOnNothing : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            controller.spotlight.Unspotlight();
            controller.GrayOutAnimation();
        }
    }
}
