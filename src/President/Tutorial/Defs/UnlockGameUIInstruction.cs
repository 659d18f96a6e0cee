/*
 * Asks the controller to unlock the game UI, undoing what LockGameUIInstruction requested.
 */
using UnityEngine;

using President.Models;

namespace President.Tutorial.Defs
{
	/**
	 * ゲームUIの要素のロックを解除する
	 */
	[SubClass(TutorialInstructionType.UNLOCK_GAME_UI)]
	[Describe("UI/ゲームUIをアンロックする")]
	public class UnlockGameUIInstruction : TutorialInstruction
	{
		public override void Execute (TutorialController controller)
		{
			controller.UnlockGameUI();
		}
	}
}
