/*
 * Finishes the current session through the facade, passing false to Finish. Its description marks
 * this step as due for removal.
 */
using UnityEngine;

using President.Models;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
	/**
	 * セッションを終了させる
	 */
	[SubClass(TutorialInstructionType.FINISH_SESSION)]
	[Describe("廃止予定/セッションを終了させる")]
	public class FinishSessionInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			facade.session.Finish(false);
		}
	}
}
