/*
 * Releases the GameUI visibility locker through the controller's locker list. This undoes
 * SetPlotGameUIInstruction so the game UI returns to normal.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
	/**
	 * ゲームUIを普通の状態に戻す
	 */
	[Describe("UI/ゲームUIを普通の状態に戻す")]
	[SubClass(TutorialInstructionType.UNLOCK_ALL_GAME_UI)]
	public class UnsetPlotGameUIInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			Core.LockerListExtensions.Unlock (controller.lockerControllers, GameUI.Instance.visibilityLocker);
		}
	}
}
