/*
 * Applies the GameUI visibility locker through the controller's locker list, which hides the game
 * UI until UnsetPlotGameUIInstruction releases it.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
	/**
	 * ゲームUIを完全に非表示にする
	 */
	[Describe("UI/ゲームUIを完全に隠す")]
	[SubClass(TutorialInstructionType.LOCK_ALL_GAME_UI)]
	public class SetPlotGameUIInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			Core.LockerListExtensions.Lock (controller.lockerControllers, GameUI.Instance.visibilityLocker);
		}
	}
}
