/*
 * Tutorial step that passes its serialized lock flag, false unless set in data, to the
 * controller's ActionSenderLocker, so one step type both locks and unlocks.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Models.Defs;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.ACTION_SENDER_LOCK)]
	[DescribeAttribute("システム/アクションをロックまたはアンロックする")]
	public class ActionSenderLocker : TutorialInstruction
	{
		[SerializableField("isLock","ロックする")]
		bool m_isLock = false;
		public override void Execute(TutorialController controller)
		{
			controller.ActionSenderLocker(m_isLock);
		}

		public ActionSenderLocker(){}
	}
}
