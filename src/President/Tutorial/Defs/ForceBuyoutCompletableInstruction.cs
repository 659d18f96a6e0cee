/*
 * Takes the first of the current user's buildings that matches the serialized matcher and calls
 * ForceBuyoutCompletable on it, so its sale in progress can be completed straight away.
 */
using UnityEngine;
using System.Linq;

using President.Models;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
	/**
	 * 売却中の建物の完了することができるように補正する
	 */
	[Describe("システム/強制売却完了")]
	[SubClass(TutorialInstructionType.FORCE_BUYOUT_COMPLETABLE)]
	public class ForceBuyoutCompletableInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher = null;
		
		public ForceBuyoutCompletableInstruction() {}
		
		public override void Execute (TutorialController controller)
		{
			var building = m_matcher.First(facade.currentUser.buildings);
			building.ForceBuyoutCompletable();
		}
	}
}
