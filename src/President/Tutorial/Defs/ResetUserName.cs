/*
 * Clears the temporary user name override that ChangeUserName sets, then marks the view model
 * dirty so the change is picked up.
 */
using UnityEngine;

namespace President.Tutorial.Defs
{
	/**
	 * 表示上のユーザー名を元に戻す
	 */
	[Describe("UI/表示上のユーザー名を元に戻す")]
	[SubClass(TutorialInstructionType.RESET_USER_NAME)]
	public class ResetUserName : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			GameUI.Instance.viewModel.TempUserName = null;
			GameUI.Instance.viewModel.SetDirty();
		}
	}
}
