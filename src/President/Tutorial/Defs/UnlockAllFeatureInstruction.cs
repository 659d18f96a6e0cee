/*
 * Asks the controller to unlock every game feature in a single call, unlike the steps that lock
 * one feature or one UI element.
 */
using UnityEngine;

using President.Models;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
	/**
	 * ゲームの機能をすべてアンロックする
	 */
	[Describe("システム/ゲームの機能/全てアンロックする")]
	[SubClass(TutorialInstructionType.UNLOCK_ALL_FEATURE)]
	public class UnlockAllFeatureInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.UnlockAllFeature();
		}
	}
}
