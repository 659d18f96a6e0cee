/*
 * Takes the first of the current user's buildings that matches the serialized matcher and calls
 * ForceCollectable on it, so that built building can be collected from at once.
 */
using UnityEngine;
using System.Linq;

using President.Models;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
	/**
	 * 建設済の建物が回収可能になるように補正する
	 */
	[SubClass(TutorialInstructionType.FORCE_COLLECTABLE)]
	[Describe("システム/強制回収可能")]
	public class ForceCollectableInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher = null;
		
		public ForceCollectableInstruction() {}
		
		public override void Execute (TutorialController controller)
		{
			var building = m_matcher.First(facade.currentUser.buildings);
			building.ForceCollectable();
		}
	}
}
