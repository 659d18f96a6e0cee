/*
 * Asks the controller to unlock one game UI element, chosen by the serialized behaviour value. It
 * is the counterpart of LockGameUIElementInstruction.
 */
using UnityEngine;

using President.Models;

namespace President.Tutorial.Defs
{
	[Describe("UI/ゲームUIの特定の要素をアンロックする")]
	[SubClass(TutorialInstructionType.UNLOCK_GAME_UI_ELEMENT)]
	public class UnlockGameUIElementInstruction : TutorialInstruction
	{
		[SerializableField("target")]
		GameUIElement.Behaviour m_target = 0;
		
		public override void Execute(TutorialController controller)
		{
			controller.UnlockGameUIElement(m_target);
		}
	}
}
