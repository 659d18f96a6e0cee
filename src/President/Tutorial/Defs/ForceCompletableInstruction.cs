/*
 * Takes the first of the current user's buildings that matches the serialized matcher and calls
 * ForceCompletable on it, so its construction can be finished at once.
 */
using UnityEngine;
using System.Linq;

using President.Models;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
	/**
	 * 建設中の建物が完成可能になるように補正する
	 */
	[Describe("システム/強制建設完了")]
	[SubClass(TutorialInstructionType.FORCE_COMPLETABLE)]
	public class ForceCompletableInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher = null;
		
		public ForceCompletableInstruction() {}
		
		public override void Execute (TutorialController controller)
		{
			var building = m_matcher.First(facade.currentUser.buildings);
			building.ForceCompletable();
		}
	}
}
