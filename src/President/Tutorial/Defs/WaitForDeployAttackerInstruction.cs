/*
 * Tutorial step with an empty Execute. Its Wait polls the AttackerController singleton once a
 * frame and finishes as soon as at least one attacker is active.
 */
using UnityEngine;
using System.Collections;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.WAIT_FOR_DEPLOY_ATTACKER)]
	[DescribeAttribute("アタッカーが配置されるまで待つ")]
	public class WaitForDeployAttackerInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
		}

		public override IEnumerator Wait ()
		{
			AttackerController attackerController = Singleton<AttackerController>.Instance;
			while(attackerController.activeAttackers.Count == 0)
			{
				yield return null;
			}
		}
	}
}
