/*
 * Sets the user name shown in the game UI to the serialized name, then calls SetDirty on the view
 * model so the change is picked up.
 */
using UnityEngine;

using President.Models;

namespace President.Tutorial.Defs
{
	/**
	 * ユーザーの名前を設定する 
	 */
	[Describe("UI/表示上のユーザー名を変更する")]
	[SubClass(TutorialInstructionType.CHNAGE_USER_NAME)]
	public class ChangeUserName : TutorialInstruction
	{
		[SerializableField("name")]
		protected string Name = ""; 
		
		public override void Execute(TutorialController controller)
		{
			GameUI.Instance.viewModel.TempUserName = Name;
			GameUI.Instance.viewModel.SetDirty();
		}
	}
}
