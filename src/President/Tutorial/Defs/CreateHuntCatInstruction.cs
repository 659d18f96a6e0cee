/*
 * Sends a CreateHunt request with argument 1. When its callback runs, it stores the returned
 * hunting model on the current session.
 */
using UnityEngine;

using President.Models;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
	[Describe("ハント/ネコを発生させる")]
	[SubClass(TutorialInstructionType.CREATE_HUNT_CAT)]
	public class CreateHuntCatInstruction : TutorialInstruction
	{
		public CreateHuntCatInstruction() {
		}
		
		public override void Execute(TutorialController controller)
		{
			CreateHunt create = new CreateHunt (1);
			
			create.Request(
				delegate(Error e, HuntingModel model) {
					Session.current.SetHunt (model);
				}
			);
		}
	}
}
