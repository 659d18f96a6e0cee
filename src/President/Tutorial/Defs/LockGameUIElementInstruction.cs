/*
 * Asks the controller to lock one game UI element, chosen by the serialized behaviour value, which
 * defaults to 0.
 */
using UnityEngine;

using President.Models;

namespace President.Tutorial.Defs
{
	[SubClass(TutorialInstructionType.LOCK_GAME_UI_ELEMENT)]
	[Describe("UI/ゲームUIの特定の要素をロックする")]
	public class LockGameUIElementInstruction : TutorialInstruction
	{
		[SerializableField("target")]
		GameUIElement.Behaviour m_target = 0;
		
		public override void Execute(TutorialController controller)
		{
			controller.LockGameUIElement(m_target);
		}
	}
}
