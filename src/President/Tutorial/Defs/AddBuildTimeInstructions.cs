/*
 * Tutorial step that moves the build time of the first grid building matching its matcher forward
 * by m_seconds.
 */
using UnityEngine;
using President.Models;
using President.Tutorial.Defs;
using President.Grid;
using System.Linq;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.BUILD_TIME_CHANGE)]
	[DescribeAttribute("建物/建物の建設所要時間を進める")]
	public class AddBuildTimeInstructions : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher;

		[SerializableField("seconds","秒数")]
		[Optional()]
		float m_seconds;

		public override void Execute(TutorialController controller)
		{
			// First throws when no building matches, and only the first match is advanced.
			Building building = SingletonBehaviour<GridFacade>.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
			building.buildingModel.ForwardBuildTime(m_seconds);
		}
		
		public AddBuildTimeInstructions()
		{
		}
	}

}
