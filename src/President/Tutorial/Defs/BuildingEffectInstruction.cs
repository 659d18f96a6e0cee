/*
 * Tutorial step that plays the build-complete effect through the CompleteEffectController on the
 * first building matching its matcher.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Models;
using President.Grid;
using System.Linq;

namespace President.Tutorial.Defs
{
	[DescribeAttribute("建物/建設完了時のエフェクトを出す(エフェクトのみ表示)")]
	[SubClassAttribute(TutorialInstructionType.BUILD_COMPLETE_EFFECT)]
	public class BuildingEffectInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher;

		public override void Execute (TutorialController controller)
		{
			// facade is inherited from the instruction base; First throws when no building
			// matches.
			var building = facade.buildings.First(x=> m_matcher.Match(x.buildingModel));
			building.GetComponent<CompleteEffectController>().ShotComplete();
		}
	}
}
