/*
 * Removes PanelBase.GlobalLock from the controller's locker list, which releases the input lock
 * applied by LockGameUIInputInstruction.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
	/**
	 * ゲームUIへの入力解除する 
	 */
	[Describe("UI/ゲームUIへの入力をアンロックする")]
	[SubClass(TutorialInstructionType.UNLOCK_GAME_UI_INPUT)]
	public class UnlockGameUIInputInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			Core.LockerListExtensions.Unlock (controller.lockerControllers, PanelBase.GlobalLock);
		}
	}
}
