/*
 * Tutorial step that closes the current tutorial message by calling the controller's ShutUp when
 * it executes. It does not override Wait, so it adds no wait of its own.
 */
using President.Models.Defs;
using President.Grid;
using President.Views;
using President.ViewModels;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// メッセージを隠す
    /// </summary>
    [DescribeAttribute("UI/メッセージを隠す")]
    [SubClass(TutorialInstructionType.HIDE_MESSAGE)]
    public class HideMessageInstruction : TutorialInstruction
    {
        public HideMessageInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            controller.ShutUp();
        }
    } //HideMessageInstruction

}
