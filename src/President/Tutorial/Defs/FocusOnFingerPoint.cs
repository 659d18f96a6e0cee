/*
 * Scrolls the grid camera to grid point (24, 24) with duration argument 0.3 and an ease-out-quad
 * curve. It then asks the controller to show the finger guide.
 */
using UnityEngine;

using President.Models;
using President.Tweening;

using President.Grid;
using President.Tutorial;

namespace President.Tutorial.Defs
{
	/**
	 * カメラをスクロールさせる
	 */
	[Describe("カメラ/ANIMATE_FINGER")]
	[SubClass(TutorialInstructionType.ANIMATE_FINGER)]
	public class FocusOnFingerPoint : TutorialInstruction
	{
		public FocusOnFingerPoint() {
		}

		public override void Execute(TutorialController controller)
		{
			// カメラの移動
			GridCamera.Instance.MoveToGrid (new Vector2(24.0f, 24.0f), 0.3f, Tweening.Methods.easeOutQuad);
			controller.ShowFinger(true);
		}
	}
}
