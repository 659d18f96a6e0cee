/*
 * Tells the grid facade to switch to its normal state by calling StartNormal, with no check of the
 * current state.
 */
using UnityEngine;

using President.Grid;

namespace President.Tutorial.Defs
{
	[Describe("システム/GridFacadeをNormalに遷移させる")]
	[SubClass(TutorialInstructionType.GRID_FACADE_NORMAL)]
	public class GridFacadeNormalInstruction : TutorialInstruction
	{
		public GridFacadeNormalInstruction() {
		}
		
		public override void Execute(TutorialController controller)
		{
			facade.StartNormal();
		}
	}
}
