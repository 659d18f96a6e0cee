/*
 * Asks the controller to lock the game UI. UnlockGameUIInstruction asks it to undo this.
 */
using UnityEngine;

using President.Models;

namespace President.Tutorial.Defs
{
	/**
	 * ゲームUIの要素をロックする
	 */
	[SubClass(TutorialInstructionType.LOCK_GAME_UI)]
	[Describe("UI/ゲームUIをロックする")]
	public class LockGameUIInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.LockGameUI();
		}
	}
}
