/*
 * Looks up an Instructions asset by its serialized key and runs it through the TutorialController
 * singleton, not the controller that was passed in. If the lookup returns null, for example for an
 * unknown key, it does nothing.
 */
using UnityEngine;

using President.Models;

namespace President.Tutorial.Defs
{
	/**
	 * Instruction: 別のインストラクションへ進む
	 */
	[Describe("インストラクション/指定してインストラクションを実行")]
	[SubClass(TutorialInstructionType.GO_NEXT_INSTRUCTION)]
	public class GoNextInstruction : TutorialInstruction
	{
		[SerializableField("name", "インストラクションのKey")]
		string m_name = null;

		public GoNextInstruction() {
		}

		public override void Execute(TutorialController controller)
		{
			Instructions instruction = SerializableAsset<Instructions>.Get(m_name);

			if(instruction != null) {
				TutorialController.Instance.ExecuteInstruction(instruction);
			}
		}
	}
}
