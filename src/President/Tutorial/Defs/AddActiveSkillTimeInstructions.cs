/*
 * Tutorial step that finds a grid building by matcher and calls BoostActiveSkill on its model.
 */
using UnityEngine;
using President.Models;
using President.Tutorial.Defs;
using President.Grid;
using System.Linq;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.ACTIVE_SKILL_TIME_CHANGE)]
	[DescribeAttribute("建物/アクティブスキルを即時使えるようにする")]
	public class AddActiveSkillTimeInstructions : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher;

		public override void Execute(TutorialController controller)
		{
			// First throws InvalidOperationException when no building matches; with several
			// matches only the first in the grid's order is boosted.
			Building building = SingletonBehaviour<GridFacade>.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
			building.buildingModel.BoostActiveSkill();
		}
	}
}
