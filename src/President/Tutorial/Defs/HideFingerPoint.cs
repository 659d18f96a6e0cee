/*
 * Hides the finger guide by calling ShowFinger(false) on the controller. This reverses what
 * FocusOnFingerPoint turns on.
 */
using UnityEngine;

using President.Models;
using President.Tweening;

using President.Grid;
using President.Tutorial;


namespace President.Tutorial.Defs
{
	/**
	 * 指のガイドを非表示にする
	 */
	[Describe("カメラ/HIDE_FINGER")]
	[SubClass(TutorialInstructionType.HIDE_FINGER)]
	public class HideFingerPoint : TutorialInstruction
	{
		public HideFingerPoint() {
		}

		public override void Execute(TutorialController controller)
		{
			controller.ShowFinger(false);
		}
	}
}
