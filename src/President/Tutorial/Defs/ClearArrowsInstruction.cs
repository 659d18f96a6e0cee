/*
 * Tutorial step that calls the controller's ClearArrow to remove the arrows it has shown.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Grid;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.CLEAR_ARROWS)]
	[DescribeAttribute("矢印/全部消す")]
	public class ClearArrowsInstruction: TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.ClearArrow();
		}
	}
}
