/*
 * Tutorial step whose Execute is empty and which does not override Wait.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// 何もしない
    /// </summary>
    [DescribeAttribute("何もしない")]
    [SubClass(TutorialInstructionType.NOTHING)]
    public class NothingInstruction : TutorialInstruction
    {
        public NothingInstruction()
        {
        }
        
        public override void Execute(TutorialController controller)
        {
        }
    } //NothingInstruction
}
