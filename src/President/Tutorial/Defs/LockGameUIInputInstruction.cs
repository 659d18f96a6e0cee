/*
 * Applies PanelBase.GlobalLock through the controller's locker list. UnlockGameUIInputInstruction
 * releases that same lock.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
	/**
	 * ゲームUIへの入力をロックする 
	 */
	[Describe("UI/ゲームUIへの入力をロックする")]
	[SubClass(TutorialInstructionType.LOCK_GAME_UI_INPUT)]
	public class LockGameUIInputInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			Core.LockerListExtensions.Lock (controller.lockerControllers, PanelBase.GlobalLock);
		}
	}
}
